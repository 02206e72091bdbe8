/// <summary>
/// Named player states, ordered from IDLE (0) through END (6).
/// </summary>
public enum PLAYER_STATE {
  IDLE,
  WAIT,
  PLAY,
  WIN,
  WATER,
  DIE,
  END
}
