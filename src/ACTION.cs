/// <summary>
/// Lists seven actions: none, touch, four directions and bomb.
/// </summary>
public enum ACTION {
  none,
  touch,
  left,
  right,
  forward,
  back,
  bomb
}
