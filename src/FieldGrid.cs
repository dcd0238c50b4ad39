/*
 * Tracks which player sits in each cell of a coarse grid laid over the field, and draws that grid
 * as debug lines every frame. Awake derives the column and row counts and the corner origin from
 * Field.Instance. UpdatePosition turns a player's world x and z into a clamped cell. The grid
 * array and the playerPos dictionary are kept in step: the dictionary remembers each player's last
 * cell so it can be emptied before the new one is written, and Clear resets both.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldGrid : MonoBehaviorSingleton<FieldGrid> {

    /// <summary>
    /// Indexed [column, row]; each cell holds at most one player, the last one written there.
    /// </summary>
    PlayerLogic[,] grid;
    Dictionary<PlayerLogic, KeyValuePair<int, int>> playerPos; 
    int cols;
    int rows;
    Vector3 originPoint;

    const float yValue = 1f;
    const float yValue2 = 1.1f;
    public float gridSize = 1f;
    private void Awake() {
        base.Awake();
        // Partial cells are dropped: a 40.5 wide field with gridSize 1 gives 40 columns, and
        // players in the leftover strip are clamped into the edge column.
        cols = (int)Mathf.Floor(Field.Instance.GetWidth() / gridSize);
        rows = (int)Mathf.Floor(Field.Instance.GetLength() / gridSize);
        // The origin is the field's minimum-x, minimum-z corner measured from the world origin,
        // not from the field's transform.
        originPoint = new Vector3(-Field.Instance.GetWidth() / 2f, yValue, -Field.Instance.GetLength() / 2f);
        grid = new PlayerLogic[cols, rows];
        playerPos = new Dictionary<PlayerLogic, KeyValuePair<int, int>>();
    }
    private void Update() {
        drawGrid();
    }
    void drawGrid() {
        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < cols; x++) {
                drawQuad(new Vector3(originPoint.x + x * gridSize, yValue, originPoint.z + y * gridSize), grid[x, y]);
            }
        }
    }
    void drawQuad(Vector3 pnt, PlayerLogic player) {
        // Empty cells are outlined in magenta at yValue; occupied ones in yellow at the higher
        // yValue2, plus a diagonal.
        if (player == null) {
            Debug.DrawLine(pnt, new Vector3(pnt.x + gridSize, yValue, pnt.z), UnityEngine.Color.magenta);
            Debug.DrawLine(new Vector3(pnt.x + gridSize, yValue, pnt.z), new Vector3(pnt.x + gridSize, yValue, pnt.z + gridSize), UnityEngine.Color.magenta);
            Debug.DrawLine(new Vector3(pnt.x + gridSize, yValue, pnt.z + gridSize), new Vector3(pnt.x, yValue, pnt.z + gridSize), UnityEngine.Color.magenta);
            Debug.DrawLine(new Vector3(pnt.x, yValue, pnt.z + gridSize), pnt, UnityEngine.Color.magenta);
        } else {
            Debug.DrawLine(new Vector3(pnt.x, yValue2, pnt.z), new Vector3(pnt.x + gridSize, yValue2, pnt.z), UnityEngine.Color.yellow);
            Debug.DrawLine(new Vector3(pnt.x + gridSize, yValue2, pnt.z), new Vector3(pnt.x + gridSize, yValue2, pnt.z + gridSize), UnityEngine.Color.yellow);
            Debug.DrawLine(new Vector3(pnt.x + gridSize, yValue2, pnt.z + gridSize), new Vector3(pnt.x, yValue2, pnt.z + gridSize), UnityEngine.Color.yellow);
            Debug.DrawLine(new Vector3(pnt.x, yValue2, pnt.z + gridSize), new Vector3(pnt.x, yValue2, pnt.z), UnityEngine.Color.yellow);

            Debug.DrawLine(pnt, new Vector3(pnt.x + gridSize, yValue2, pnt.z + gridSize), UnityEngine.Color.yellow);
        }
    }
    public void UpdatePosition(PlayerLogic player) {
        // playerPos is null until Awake runs, so earlier calls are ignored.
        if (this.playerPos == null) return;
        int newPosX, newPosY;
        Vector3 playerPos = player.Position;
        
        // Example: origin x -20, gridSize 1 and player x 3.4 give floor(23.4), column 23.
        newPosX = (int)Mathf.Floor((playerPos.x - originPoint.x) / gridSize);
        newPosY = (int)Mathf.Floor((player.Position.z - originPoint.z) / gridSize);
        
        // Players outside the field are pinned to edge cells: x -25 gives -5, clamped to column 0.
        newPosX = Mathf.Clamp(newPosX, 0, cols - 1);
        newPosY = Mathf.Clamp(newPosY, 0, rows - 1);

        // The old cell is emptied first; a player staying in the same cell has it emptied and then
        // set again.
        if (this.playerPos.ContainsKey(player)) {
            int oldx, oldy;
            oldx = this.playerPos[player].Key;
            oldy = this.playerPos[player].Value;
            grid[oldx, oldy] = null;
        }
        this.playerPos[player] = new KeyValuePair<int, int>(newPosX, newPosY);
        
        grid[newPosX, newPosY] = player;
    }

    /// <summary>
    /// Afterwards no player is tracked, so the next UpdatePosition for each empties no old cell.
    /// </summary>
    public void Clear() {
        playerPos.Clear();
        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < cols; x++) {
               grid[x, y] = null;
            }
        }
    }

}
