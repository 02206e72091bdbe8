/*
 * Retextures this surface with a new Diffuse material whose tiling scales with the object's size.
 * It then lays coins on a 1-unit grid at every CoinGab-th cell where a sphere probe finds no
 * collider.
 */
using UnityEngine;

public class Grid : MonoBehaviour {

    public Vector2 gridWorldSize;
    public GameObject Coin;
    public int CoinGab = 2;

    private float nodeDiameter = 1f;
    private float nodeRadius = 0.4f;
    private int gridSizeX, gridSizeY;
    private int coinCount;

    void Start() {
        Vector3 scale = this.transform.lossyScale;

        Shader shader = Shader.Find("Diffuse");
        Material material = new Material(shader);

        material.mainTexture = GetComponent<Renderer>().sharedMaterials[0].mainTexture;
        // Tiling is 20 per unit of world scale, so a lossy scale of (3, 2) tiles 60 by 40.
        material.mainTextureScale = new Vector2(scale.x * 20f, scale.y * 20f);
        material.color = GetComponent<Renderer>().sharedMaterials[0].color;

        this.GetComponent<Renderer>().sharedMaterial = material;

        // Cell counts are the world size rounded, so (10, 6) gives 10 by 6 cells.
        gridSizeX = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridSizeY = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);
        CreateGrid();
    }

    void CreateGrid() {
        Vector3 worldBottomLeft = transform.position - Vector3.right * gridWorldSize.x / 2 - Vector3.forward * gridWorldSize.y / 2;

        for (int i = 0; i < gridSizeX; i++) {
            for (int j = 0; j < gridSizeY; j++) {
                // Only cells whose indices both leave remainder 1 get coins. With CoinGab 2 on a
                // 10 by 6 grid, that is i 1,3,5,7,9 and j 1,3,5, for up to 15 coins. A CoinGab of
                // 1 makes every remainder 0 and places none.
                if (i % CoinGab == 1 && j % CoinGab == 1) {
                    Vector3 coinPoint = worldBottomLeft + Vector3.right * (i * nodeDiameter) + Vector3.forward * (j * nodeDiameter);
                    coinPoint.y = 0.7f;
                    // A radius 0.4 sphere at height 0.7 touching any collider skips the cell; free
                    // cells get a coin at height 0.
                    bool walkable = !(Physics.CheckSphere(coinPoint, nodeRadius));
                    if (walkable) {
                        coinPoint.y = 0;
                        Instantiate(Coin, coinPoint, Quaternion.identity);
                        coinCount++;
                    }
                }
            }
        }
    }

    void OnDrawGizmos() {
        Gizmos.DrawWireCube(transform.position, new Vector3(gridWorldSize.x, 1f, gridWorldSize.y));
    }
}
