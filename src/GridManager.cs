/*
 * Builds and tears down a hex battle grid of SingleCell objects. GenerateGrid replaces any
 * previous GridParent child, and BuildGrid fills it row by row through CreateCell, which places
 * each cell in an offset-row layout, gives it a sequential index and a cube-style coordinate, and
 * adds a border. In play mode CheckForGridObstacles then tags cells by upward raycasts and enemy
 * positions, and a coroutine reveals their sprites one at a time; in the editor they show at once.
 * DestroyGrid drops destroyed entries and removes the rest one per wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridManager : MonoBehaviour {

    /// <summary>
    /// cellIndex runs row by row, so the cell at column x, row z has index z * gridWidth + x.
    /// </summary>
    public int gridWidth;
    public int gridHeight;
    public GameObject cellPrefab;
    public GameObject cellBorder;
    public GameObject walkRangeBorder;
    public GameObject gridParent;

    /// <summary>
    /// Cells destroyed for obstacles stay in the list and compare equal to null, which is why other
    /// loops check for null.
    /// </summary>
    public List<SingleCell> cellArray;


    /// <summary>
    /// Starts with an empty cell list and destroys any grid parent already assigned, so play begins
    /// without a prebuilt grid.
    /// </summary>
    [ExecuteInEditMode]
    private void Awake()
    {
        cellArray = new List<SingleCell>();
        if (gridParent != null)
        {
            Destroy(gridParent);
        }
    }

    //Creates the grid and its parent, rotates it to face camera at start
    public void GenerateGrid()
    {
        if(gridParent != null)
        {
        // DestroyImmediate removes the old parent and its cells at once, before new ones are built
        // under a fresh parent.
        DestroyImmediate(gridParent);
        }

        gridParent = new GameObject();
        gridParent.name = "GridParent";
        gridParent.transform.position = this.transform.position;
        gridParent.transform.parent = this.transform;
        BuildGrid();
    }

    void BuildGrid()
    {
        int cellIndex = 0;
        for (int z = 0; z < gridHeight; z++)
        {
            for (int x = 0; x < gridWidth; x++)
            {
                CreateCell(x, z, cellIndex++);
            }
        }

        // The whole grid turns about the world up axis to this object's yaw, so positions from
        // CreateCell are before rotation.
        gridParent.transform.Rotate(0, this.transform.eulerAngles.y, 0, Space.World);

        if (Application.isPlaying)
        {
            CheckForGridObstacles();

            StartCoroutine(DelaySpawnGrid());
        }
        else
        {
            foreach (SingleCell cell in cellArray)
            {
                if (cell != null)
                {
                    cell.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// WaitForSeconds(0.001f) resumes no sooner than the next frame, so about one cell appears per
    /// frame; 120 cells take roughly 120 frames.
    /// </summary>
    IEnumerator DelaySpawnGrid()
    {
        foreach (SingleCell cell in cellArray)
        {
            if (cell != null)
            {
                cell.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                yield return new WaitForSeconds(0.001f);
            }
        }
    }

    public void DestroyGrid()
    {
        // Runs from the end so removing an entry does not shift ones still to be checked.
        for (int i = cellArray.Count; i > 0; i--)
        {
            if (cellArray[i - 1] == null)
            {
                cellArray.Remove(cellArray[i - 1]);
            }
        }
        StartCoroutine("DestroyCells");
    }

    /// <summary>
    /// Destroys cells from the last index down, one per wait, then hides the HexCombatMenu's tile
    /// description panel.
    /// </summary>
    IEnumerator DestroyCells()
    {
        int count = cellArray.Count;

        while (count > 0)
        {
            Destroy(cellArray[count - 1].gameObject);
            yield return new WaitForSeconds(0.001f);
            count--;
        }

        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().tileDescriptionPanel.SetActive(false);
    }

    public void ClearEditorGrid()
    {
        DestroyImmediate(gridParent);
    }


    //Populates the grid
    void CreateCell(int x, int z, int index)
    {
        Vector3 position;
        // z / 2 is integer division, so odd rows shift half a cell: for z = 3, 3 * 0.5 - 1 = 0.5;
        // even rows get 0. Cells sit innerRadius * 2 apart and rows outerRadius * 1.5 apart.
        position.x = (x + z * 0.5f - z / 2) * (HexData.innerRadius * 2f) + this.transform.position.x;
        position.y = this.transform.position.y;
        position.z = z * (HexData.outerRadius * 1.5f) + this.transform.position.z;

        GameObject cell = Instantiate(cellPrefab, position, cellPrefab.transform.rotation);
        SingleCell cellClass = cell.GetComponent<SingleCell>();
        cellClass.cellIndex = index;
        cell.transform.parent = gridParent.transform;
        cell.GetComponent<MeshRenderer>().enabled = false;
        cellArray.Add(cellClass);


        if (z == 0)
        {
            cellClass.cellcubeCoordinates = new Vector3(x, -x, z);
        }
        else
        {
            // For rows 1 to 25 these steps subtract z / 2 from x, so z = 5 gives x - 2; rows from
            // 26 up get no shift.
            if (z > 1 && z < 4)
            {
                x = x - 1;
            }
            if (z > 3 && z < 6)
            {
                x = x - 2;
            }
            if (z > 5 && z < 8)
            {
                x = x - 3;
            }
            if (z > 7 && z < 10)
            {
                x = x - 4;
            }
            if (z > 9 && z < 12)
            {
                x = x - 5;
            }
            if (z > 11 && z < 14)
            {
                x = x - 6;
            }
            if (z > 13 && z < 16)
            {
                x = x - 7;
            }
            if (z > 15 && z < 18)
            {
                x = x - 8;
            }
            if (z > 17 && z < 20)
            {
                x = x - 9;
            }
            if (z > 19 && z < 22)
            {
                x = x - 10;
            }
            if (z > 21 && z < 24)
            {
                x = x - 11;
            }
            if (z > 23 && z < 26)
            {
                x = x - 12;
            }
        }


        // Both branches give y = -x - z, so x + y + z is 0; column 2 of row 3 becomes x = 1 and
        // (1, -4, 3). The row-0 value above is replaced by the same result.
        if (x < 0)
        {
            cellClass.cellcubeCoordinates = new Vector3(x, Mathf.Abs(x) - z, z);
        }
        else
        {
            cellClass.cellcubeCoordinates = new Vector3(x, -Mathf.Abs(x) - z, z);
        }

        GameObject border = Instantiate(cellBorder, cell.transform.position, cellBorder.transform.rotation);
        border.transform.parent = cell.transform;

    }

    //checks for obstacles/blank cells/tunnels on the grid at the start of combat
    public void CheckForGridObstacles()
    {
        // Enemies in the scene are matched to cells by their EnemyMovement currentIndex.
        EnemyClass[] enemies = FindObjectsOfType(typeof(EnemyClass)) as EnemyClass[];


        foreach (SingleCell cell in cellArray)
        {
            Ray ray = new Ray(cell.transform.position, Vector3.up);
            RaycastHit hit;

            for (int j = 0; j < enemies.Length; j++)
            {
                if (cell.cellIndex == enemies[j].GetComponent<EnemyMovement>().currentIndex)
                {
                    cell.enemySlot = enemies[j].GetComponent<EnemyMovement>();
                }
            }

            // Only the first matching tag applies, checked 5 units straight up: no-fly cells stay
            // but hide the first child whose sprite DelaySpawnGrid shows, blocking cells are
            // destroyed, and tunnel, mushroom and grass cells get flags.
            if (Physics.Raycast(ray, out hit, 5f) && hit.transform.tag == "NoFlyObstacle")
            {
                cell.transform.GetChild(0).gameObject.SetActive(false);
                cell.hasObstacle = true;
            }
            else if (Physics.Raycast(ray, out hit, 5f) && hit.transform.tag == "GridObstacle")
            {
                Destroy(cell.gameObject);
            }
            else if (Physics.Raycast(ray, out hit, 5f) && hit.transform.tag == "CombatTunnel")
            {
                cell.isTunnel = true;
            }
            else if (Physics.Raycast(ray, out hit, 5f) && hit.transform.tag == "CombatMushroom")
            {
                cell.isMushroom = true;
            }
            else if (Physics.Raycast(ray, out hit, 5f) && hit.transform.tag == "CombatGrass")
            {
                cell.isLongGrass = true;
            }
        }
    }
}
