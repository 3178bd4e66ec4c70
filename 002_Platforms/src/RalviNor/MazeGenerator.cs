/*
 * Builds a square grid of MazeCell objects over several frames, carves passages through it with a
 * seeded hunt-and-kill walk, then scatters gameplay objects onto random cells. BuildMaze picks the
 * seed and starts the GenerateMaze coroutine. That coroutine fills mazeCells, applies the theme
 * materials chosen earlier by SetMazeType, carves walls, sets levelGenerated and fires
 * onGenFinished. Only after that do GetRandomMazeCell and GetMazeCellAt return cells, so
 * CreateObjects and PlaceACharacter run last and redraw random cells each frame until one is free
 * of a flag, a sign and the player's tile. SetMazeType must be called before BuildMaze for its
 * materials to be used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RalviNor
{
    public class MazeGenerator : MonoBehaviour
    {
        /// <summary>
        /// Side lengths in cells, indexed by currentMazeSize. Index 3 gives a 20 by 20 grid of 400
        /// cells, and since cells sit 10 units apart that grid spans 0 to 190 on x and z.
        /// </summary>
        private int[] mazeSizes = new int[13] { 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65 };

        public bool generateOnStart = false;

        /// <summary>
        /// Index into mazeSizes, so the range matches its 13 entries. Every bounds check in the
        /// helpers reads the side length through this index, so it must not change while a maze is
        /// being built or queried.
        /// </summary>
        [Range(0, 12)]
        public int currentMazeSize = 0;

        /// <summary>
        /// When true, BuildMaze overwrites mazeSeed with a fresh random value. When false, the
        /// stored mazeSeed is passed unchanged to Random.InitState.
        /// </summary>
        public bool randomMazeSeed = true;

        public int mazeSeed;

        public Material mazeFloor;

        public Material mazeWall;

        public Material mazeCeiling;

        public Sprite mazeFlagSprite;

        public Sprite mazeSignSprite;

        /// <summary>
        /// Probability from 0 to 1 that an eligible farm cell gets a sign. It is compared against
        /// Random.value once per cell, so 0.1 puts a sign on about one eligible cell in ten.
        /// </summary>
        public float signChance = 0.1f;

        public Transform mParent;

        /// <summary>
        /// True only while GenerateMaze is creating and carving cells. It is cleared just before
        /// levelGenerated is set.
        /// </summary>
        public bool isBusy = false;

        /// <summary>
        /// Gates GetRandomMazeCell and GetMazeCellAt, which return null until carving has finished.
        /// </summary>
        public bool levelGenerated = false;

        private MazeCell[,] mazeCells;

        /// <summary>
        /// Seconds waited after each cell is created and again after each cell's materials are
        /// applied, only when useDelay is true. A 15 by 15 maze at 0.01 waits 225 times in each
        /// pass, at least 4.5 seconds in total.
        /// </summary>
        public float generationFrameTime = 0;

        /// <summary>
        /// Called with no arguments once carving ends, before any wander points, notebooks or
        /// characters are placed.
        /// </summary>
        public OnGenerationFinish onGenFinished;

        public bool useDelay = false;

        /// <summary>
        /// When false, every cell's ceiling is removed during the wall pass. SetMazeType overwrites
        /// this value for each theme.
        /// </summary>
        public bool keepCeiling = false;

        public bool showDebugMessages = false;

        /// <summary>
        /// Used to keep signs, objects and characters off the player's cell and to keep characters
        /// more than 50 units away. It must be assigned before generation.
        /// </summary>
        public Transform playerTransform;

        public MazeType mazeType = MazeType.Farm;

        public Transform wanderPoint;

        public Transform farmingJoe;

        public Transform baldi;

        public GameObject notebookPrefab;

        public Material[] farmMats, schoolFloorMats, schoolWallMats, schoolCeilingMats, outsideMats;

        public int totalWanderPoints;

        public int totalNotebooks;

        public Transform notebookParent;

        public Transform nullNpc;

        public GameObject zestyBarPrefab;

        public bool baldiIsActive = false;

        /// <summary>
        /// When true and baldi is assigned, baldi is hidden and only nullNpc is placed.
        /// </summary>
        public bool inNullMaze = false;

        /// <summary>
        /// Zesty bars are only created in school and outside mazes. Farm mazes skip that whole
        /// branch.
        /// </summary>
        public bool createZestyBars = false;

        public int totalZestyBars = 0;

        public void Start()
        {
            // Generation starts here only when generateOnStart is set; otherwise BuildMaze has to
            // be called from elsewhere.
            if (generateOnStart == true)
            {
                if (showDebugMessages == true)
                    Debug.Log("Generating a maze with a size of " + mazeSizes[currentMazeSize] + ".");

                BuildMaze();
            }
        }

        /// <summary>
        /// Sets the type of maze that will be generated and applies the appropriate materials.
        /// </summary>
        public void SetMazeType(MazeType mType)
        {
            mazeType = mType;

            // Each theme sets keepCeiling together with its materials. Farm and outside themes
            // also clear mazeCeiling. An unlisted value returns with mazeType already updated and
            // the previous materials kept.
            switch (mazeType)
            {
                case MazeType.Farm:
                    keepCeiling = false;
                    mazeFloor = farmMats[0];
                    mazeWall = farmMats[1];
                    mazeCeiling = null;
                    break;

                case MazeType.School:
                    keepCeiling = true;
                    // These draws use whatever Random state exists at call time, because mazeSeed
                    // is only applied later, in GenerateMaze.
                    mazeFloor = schoolFloorMats[Random.Range(0, schoolFloorMats.Length)];
                    mazeWall = schoolWallMats[Random.Range(0, schoolWallMats.Length)];
                    mazeCeiling = schoolCeilingMats[Random.Range(0, schoolCeilingMats.Length)];
                    break;

                case MazeType.Outside:
                    keepCeiling = false;
                    mazeFloor = outsideMats[0];
                    mazeWall = outsideMats[1];
                    mazeCeiling = null;
                    break;

                default: return;
            }
        }

        /// <summary>
        /// Returns a random maze cell from the grid.
        /// </summary>
        public MazeCell GetRandomMazeCell()
        {
            if (levelGenerated == true)
            {
                // Both indices run from 0 to the side length minus one, since the integer
                // Random.Range excludes its maximum.
                return mazeCells[Random.Range(0, mazeSizes[currentMazeSize]), Random.Range(0, mazeSizes[currentMazeSize])];
            }
            else
            {
                if (showDebugMessages == true)
                    Debug.LogWarning("A maze should have been generated in the level " + SceneManager.GetActiveScene().name + ", but none was!");

                return null;
            }
        }

        /// <summary>
        /// Returns a maze cell at an X-Z point in the maze.
        /// </summary>
        public MazeCell GetMazeCellAt(int x, int z)
        {
            // An index outside the grid throws IndexOutOfRangeException, which the catch turns
            // into null. Callers therefore get null both before generation and for off-grid
            // coordinates, such as [-1, 0].
            try
            {
                if (levelGenerated == true)
                    return mazeCells[x, z];
                else
                    return null;
            }
            catch
            {
                if (showDebugMessages == true)
                    Debug.LogWarning("No tile was found at [X:" + x + ", Z:" + z + "] in level " + SceneManager.GetActiveScene().name);

                return null;
            }
        }

        /// <summary>
        /// Handler function for the maze generator to start its IEnumerator.
        /// </summary>
        public void BuildMaze()
        {
            // The integer Random.Range excludes int.MaxValue, so the seed lies between
            // int.MinValue and int.MaxValue minus one.
            if (randomMazeSeed == true)
                mazeSeed = Random.Range(int.MinValue, int.MaxValue);

            StartCoroutine(GenerateMaze());
        }

        /// <summary>
        /// Coroutine to handle generating the maze.
        /// </summary>
        IEnumerator GenerateMaze()
        {
            isBusy = true;

            //Random seeds!
            Random.InitState(mazeSeed);

            int _size = mazeSizes[currentMazeSize];

            // A fresh array replaces any earlier grid on every call, and its size comes from
            // currentMazeSize at this moment.
            mazeCells = new MazeCell[_size, _size];

            //This is a terrible way to do this but SetParent isn't working as it should be so we make an empty primitive, destroy all the components and use its transform information instead!
            GameObject mazeObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
            // Removing the collider, renderer and mesh at once leaves a bare Transform. It becomes
            // the parent of every cell and of each flag or sign, and it is named after the seed,
            // for example "Maze 12345".
            DestroyImmediate(mazeObject.GetComponent<Collider>());
            DestroyImmediate(mazeObject.GetComponent<MeshRenderer>());
            DestroyImmediate(mazeObject.GetComponent<MeshFilter>());
            mazeObject.name = "Maze " + mazeSeed.ToString();

            Transform mazeParent = mazeObject.transform;

            mazeParent.parent = mParent;

            //Making cells
            for (int x = 0; x < _size; ++x)
            {
                for (int z = 0; z < _size; ++z)
                {
                    mazeCells[x, z] = new MazeCell();
                    // Cells are spaced 10 units apart, so cell [3, 7] sits at (30, 0, 70). Later
                    // code detects the player's tile by comparing gridPosition with the player's x
                    // and z.
                    mazeCells[x, z].gridPosition = new Vector3(MazeCell.cellSize * x, 0, MazeCell.cellSize * z);
                    mazeCells[x, z].parent = mazeParent;

                    mazeCells[x, z].InitializeCell();

                    // Only the far corner [size-1, size-1] of a farm maze gets the flag, and only
                    // when TheBCMHT_Helper.getCornMazeFlag returns a prefab. The carving walk
                    // starts at [0, 0], the opposite corner.
                    if (x == _size - 1 && z == _size - 1 && TheBCMHT_Helper.getCornMazeFlag() != null && mazeType == MazeType.Farm)
                    {
                        GameObject flag = Instantiate(TheBCMHT_Helper.getCornMazeFlag(), mazeCells[x, z].gridPosition, Quaternion.identity, mazeParent);

                        SpriteRenderer flagSprite = flag.GetComponentInChildren<SpriteRenderer>();

                        if (flagSprite != null)
                            flagSprite.sprite = mazeFlagSprite;

                        // Marks the cell so that CreateObjects and PlaceACharacter never put
                        // anything on it.
                        mazeCells[x, z].containsFlag = true;

                        if (showDebugMessages == true)
                            Debug.Log("A " + mazeCells[x, z] + " located at " + mazeCells[x, z].gridPosition + " contains a flag!");
                    }
                    else if (!(x == 0 && z == 0) && !(x == _size - 1 && z == _size - 1) && TheBCMHT_Helper.getCornMazeSign() != null && Random.value <= signChance && mazeType == MazeType.Farm)
                    {
                        // Reaching this point means the cell is neither corner and passed the
                        // signChance roll. Random.value is evaluated before the mazeType test, so
                        // each non-corner cell consumes a draw whenever a sign prefab exists. The
                        // comparison here uses only x and z, so the player's own cell never
                        // receives a sign.
                        if (mazeCells[x, z].gridPosition != new Vector3(playerTransform.position.x, mazeCells[x, z].gridPosition.y, playerTransform.position.z))
                        {
                            GameObject sign = Instantiate(TheBCMHT_Helper.getCornMazeSign(), mazeCells[x, z].gridPosition, Quaternion.identity, mazeParent);

                            SpriteRenderer signSprite = sign.GetComponentInChildren<SpriteRenderer>();

                            if (signSprite != null)
                                signSprite.sprite = mazeSignSprite;

                            mazeCells[x, z].containsSign = true;

                            if (showDebugMessages == true)
                                Debug.Log("A " + mazeCells[x, z] + " located at " + mazeCells[x, z].gridPosition + " contains a sign!");
                        }
                        else
                        {
                            if (showDebugMessages == true)
                                Debug.Log("The player is already on this tile located at " + mazeCells[x, z].gridPosition + "!");
                        }
                    }

                    // Yielding inside the inner loop spreads cell creation across frames.
                    if (useDelay == true)
                        yield return new WaitForSeconds(generationFrameTime);
                }
            }

            //Making walls
            for (int x = 0; x < _size; ++x)
            {
                for (int z = 0; z < _size; ++z)
                {
                    if (keepCeiling == false)
                    {
                        // With no ceiling, ApplyMaterials gets null for the ceiling slot.
                        mazeCells[x, z].RemoveCeiling();
                        mazeCells[x, z].ApplyMaterials(null, mazeWall, mazeFloor);
                    }
                    else
                    {
                        mazeCells[x, z].ApplyMaterials(mazeCeiling, mazeWall, mazeFloor);
                    }

                    if (useDelay == true)
                        yield return new WaitForSeconds(generationFrameTime);
                }
            }

            //Build the actual maze!
            int row = 0;
            int column = 0;

            mazeCells[row, column].visited = true;

            while (true)
            {
                // When the walk is stuck, the hunt scans rows from 0 for an unvisited cell that
                // touches a visited one. It joins that cell to a visited neighbour and resumes
                // walking from it. If the scan finds no such cell, the outer loop ends.
                if (RouteAvailable(row, column) == false)
                {
                    bool foundNewCell = false;

                    for (int huntRow = 0; huntRow < _size && foundNewCell == false; huntRow++)
                    {
                        for (int huntColumn = 0; huntColumn < _size; huntColumn++)
                        {
                            if (mazeCells[huntRow, huntColumn].visited == false && CellNeighboursVisited(huntRow, huntColumn) == true)
                            {
                                row = huntRow;
                                column = huntColumn;

                                bool hasMadeNewPath = false;

                                // Directions are redrawn until one points at a visited neighbour
                                // on the grid, so each hunted cell is joined to the already carved
                                // part of the maze.
                                while (hasMadeNewPath == false)
                                {
                                    int direction = Random.Range(0, 4);

                                    if (direction == 0 && column < _size - 1 && mazeCells[row, column + 1].visited == true)
                                    {
                                        mazeCells[row, column].DestroyWall(0);
                                        mazeCells[row, column + 1].DestroyWall(2);
                                        hasMadeNewPath = true;
                                    }
                                    else if (direction == 1 && row < _size - 1 && mazeCells[row + 1, column].visited == true)
                                    {
                                        mazeCells[row, column].DestroyWall(1);
                                        mazeCells[row + 1, column].DestroyWall(3);
                                        hasMadeNewPath = true;
                                    }
                                    else if (direction == 2 && column > 0 && mazeCells[row, column - 1].visited == true)
                                    {
                                        mazeCells[row, column].DestroyWall(2);
                                        mazeCells[row, column - 1].DestroyWall(0);
                                        hasMadeNewPath = true;
                                    }
                                    else if (direction == 3 && row > 0 && mazeCells[row - 1, column].visited == true)
                                    {
                                        mazeCells[row, column].DestroyWall(3);
                                        mazeCells[row - 1, column].DestroyWall(1);
                                        hasMadeNewPath = true;
                                    }
                                }

                                mazeCells[row, column].visited = true;

                                foundNewCell = true;
                                // The break leaves the column loop, and foundNewCell then stops
                                // the row loop.
                                break;
                            }
                        }
                    }

                    if (foundNewCell == true)
                        continue;

                    break;
                }

                // If the chosen direction leads off the grid or to a visited cell, row and column
                // stay unchanged and the next pass draws again.
                int walkDirection = Random.Range(0, 4);

                if (walkDirection == 0 && CellAvailable(row, column + 1) == true)
                {
                    mazeCells[row, column].DestroyWall(0);
                    mazeCells[row, column + 1].DestroyWall(2);
                    column++;
                }
                else if (walkDirection == 1 && CellAvailable(row + 1, column) == true)
                {
                    mazeCells[row, column].DestroyWall(1);
                    mazeCells[row + 1, column].DestroyWall(3);
                    row++;
                }
                else if (walkDirection == 2 && CellAvailable(row, column - 1) == true)
                {
                    mazeCells[row, column].DestroyWall(2);
                    mazeCells[row, column - 1].DestroyWall(0);
                    column--;
                }
                else if (walkDirection == 3 && CellAvailable(row - 1, column) == true)
                {
                    mazeCells[row, column].DestroyWall(3);
                    mazeCells[row - 1, column].DestroyWall(1);
                    row--;
                }

                // Marks the cell just entered; after a failed move, it re-marks the current cell.
                mazeCells[row, column].visited = true;
            }

            // Both flags are set before onGenFinished runs, so its handler can already query
            // cells.
            isBusy = false;
            levelGenerated = true;

            //Invoke the OnGenerationFinish function.
            if (onGenFinished != null)
                onGenFinished();

            //Create wander points, Farming Joe, the Zesty Bars, all the notebooks, etc.
            for (int i = 0; i < totalWanderPoints; i++)
            {
                // Each wander point is a new copy of wanderPoint, placed at height 0 under
                // mParent.
                StartCoroutine(CreateObjects(wanderPoint.gameObject, mParent, "WanderPoint_", null, 0, i));
            }

            // Farm mazes get only Farming Joe beyond the wander points. Other themes get
            // notebooks, optional zesty bars and characters.
            if (mazeType == MazeType.Farm && farmingJoe != null)
            {
                StartCoroutine(PlaceACharacter(farmingJoe));
            }
            else if (mazeType != MazeType.Farm)
            {
                //Notebooks!
                for (int i = 0; i < totalNotebooks; i++)
                {
                    // Notebooks are tagged "Notebook", named NB_0, NB_1 and so on, and set at
                    // height 5.
                    StartCoroutine(CreateObjects(notebookPrefab, notebookParent, "NB_", "Notebook", 5, i));
                }

                //Zesty bars!
                if (createZestyBars == true)
                {
                    for (int i = 0; i < totalZestyBars; i++)
                    {
                        StartCoroutine(CreateObjects(zestyBarPrefab, mParent, "ZestyBar_", null, 5, i));
                    }
                }

                if (baldi != null)
                {
                    if (inNullMaze == false)
                    {
                        StartCoroutine(PlaceACharacter(baldi));

                        //Make a rare chance of spawning the NPC in the maze.
                        if (Random.Range(0, 10) == 9)
                        {
                            StartCoroutine(PlaceACharacter(nullNpc));
                        }
                        else
                        {
                            nullNpc.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        baldi.gameObject.SetActive(false);
                        StartCoroutine(PlaceACharacter(nullNpc));
                    }
                }
            }
        }

        /// <summary>
        /// Checks the neighbours of the walk's current cell for an unvisited one. Each bounds test
        /// comes before its index so that mazeCells is never read outside the grid.
        /// </summary>
        bool RouteAvailable(int row, int column)
        {
            int availableTiles = 0;

            if (row > 0 && mazeCells[row - 1, column].visited == false)
                ++availableTiles;
            else if (row < mazeSizes[currentMazeSize] - 1 && mazeCells[row + 1, column].visited == false)
                ++availableTiles;
            else if (column > 0 && mazeCells[row, column - 1].visited == false)
                ++availableTiles;
            else if (column < mazeSizes[currentMazeSize] - 1 && mazeCells[row, column + 1].visited == false)
                ++availableTiles;

            return availableTiles > 0;
        }

        bool CellAvailable(int row, int column)
        {
            // The && order tests bounds before indexing, so coordinates such as column -1 return
            // false instead of throwing.
            if (row >= 0 && row < mazeSizes[currentMazeSize] && column >= 0 && column < mazeSizes[currentMazeSize] && mazeCells[row, column].visited == false)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Used by the hunt to test whether an unvisited cell touches the carved region. Like
        /// RouteAvailable, it bounds-checks each neighbour before indexing.
        /// </summary>
        bool CellNeighboursVisited(int row, int column)
        {
            int availableTiles = 0;

            if (row > 0 && mazeCells[row - 1, column].visited == true)
                ++availableTiles;
            else if (row < mazeSizes[currentMazeSize] - 1 && mazeCells[row + 1, column].visited == true)
                ++availableTiles;
            else if (column > 0 && mazeCells[row, column - 1].visited == true)
                ++availableTiles;
            else if (column < mazeSizes[currentMazeSize] - 1 && mazeCells[row, column + 1].visited == true)
                ++availableTiles;

            return availableTiles > 0;
        }

        /// <summary>
        /// The copy is created and named at once but keeps the prefab's position until a free cell
        /// is found. The search redraws one cell per frame, skipping flag, sign and player cells,
        /// and then replaces y with height. For example, height 5 over cell (30, 0, 70) gives (30,
        /// 5, 70).
        /// </summary>
        IEnumerator CreateObjects(GameObject prefab, Transform parent, string name, string tag, float height, int objectId)
        {
            MazeCell rmc = GetRandomMazeCell();

            Transform objectTransform = Instantiate(prefab.transform);
            objectTransform.name = name + objectId.ToString();
            // Assigning parent keeps the copy's world position, since the final position is set
            // separately.
            objectTransform.parent = parent;

            //Assign a tag only if the string isn't null.
            if (tag != null)
                objectTransform.tag = tag;

            while (rmc.containsFlag || rmc.containsSign || rmc.gridPosition == new Vector3(Mathf.Round(playerTransform.position.x / MazeCell.cellSize) * MazeCell.cellSize, rmc.gridPosition.y, Mathf.Round(playerTransform.position.z / MazeCell.cellSize) * MazeCell.cellSize))
            {
                rmc = GetRandomMazeCell();

                yield return null;
            }

            objectTransform.position = new Vector3(rmc.gridPosition.x, height, rmc.gridPosition.z);
        }

        /// <summary>
        /// Moves an existing character instead of copying one, and keeps the character's own y. The
        /// chosen cell must also be more than 50 units, in 3D distance, from the player. With the
        /// player at (0, 0, 0), cell (40, 0, 30) is exactly 50 away and is rejected, while (40, 0,
        /// 40) at about 56.6 passes. The search repeats each frame until a qualifying cell is
        /// drawn.
        /// </summary>
        public IEnumerator PlaceACharacter(Transform character)
        {
            MazeCell rmc = GetRandomMazeCell();

            while (rmc.containsFlag || rmc.containsSign || rmc.gridPosition == new Vector3(playerTransform.position.x, rmc.gridPosition.y, playerTransform.position.z) || Vector3.Distance(playerTransform.position, rmc.gridPosition) <= 50)
            {
                rmc = GetRandomMazeCell();

                yield return null;
            }

            character.position = new Vector3(rmc.gridPosition.x, character.position.y, rmc.gridPosition.z);

            StopCoroutine(PlaceACharacter(null));
        }

        /// <summary>
        /// Selects the materials in SetMazeType and decides which objects GenerateMaze places after
        /// carving.
        /// </summary>
        public enum MazeType { Farm, School, Outside }

        public delegate void OnGenerationFinish();
    }
}
