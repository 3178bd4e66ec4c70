/*
 * One 10 by 10 cell of a generated maze. InitializeCell builds its floor, four walls and ceiling as
 * solid cubes under parent, centred on gridPosition; the walls stand on the default layer, so the
 * maze's raycasts hit them. The generator carves passages with DestroyWall (side 0 is +z, 1 is +x,
 * 2 is -z and 3 is -x), removes ceilings in open-air mazes and applies its theme's materials. The
 * flags record what the generator has put on the cell.
 */
using UnityEngine;

namespace RalviNor
{
    public class MazeCell
    {
        public const float cellSize = 10f;

        public const float wallHeight = 10f;

        public Vector3 gridPosition;

        public Transform parent;

        public bool visited;

        public bool containsFlag;

        public bool containsSign;

        public GameObject floor;

        public GameObject ceiling;

        /// <summary>
        /// Indexed by side: 0 is +z, 1 is +x, 2 is -z and 3 is -x. A carved side is null.
        /// </summary>
        public GameObject[] walls = new GameObject[4];

        public void InitializeCell()
        {
            floor = CreatePiece("Floor", new Vector3(0, -0.5f, 0), new Vector3(cellSize, 1, cellSize));
            ceiling = CreatePiece("Ceiling", new Vector3(0, wallHeight + 0.5f, 0), new Vector3(cellSize, 1, cellSize));

            walls[0] = CreatePiece("Wall0", new Vector3(0, wallHeight / 2, cellSize / 2), new Vector3(cellSize, wallHeight, 1));
            walls[1] = CreatePiece("Wall1", new Vector3(cellSize / 2, wallHeight / 2, 0), new Vector3(1, wallHeight, cellSize));
            walls[2] = CreatePiece("Wall2", new Vector3(0, wallHeight / 2, -cellSize / 2), new Vector3(cellSize, wallHeight, 1));
            walls[3] = CreatePiece("Wall3", new Vector3(-cellSize / 2, wallHeight / 2, 0), new Vector3(1, wallHeight, cellSize));
        }

        public void RemoveCeiling()
        {
            if (ceiling != null)
            {
                Object.Destroy(ceiling);
                ceiling = null;
            }
        }

        /// <summary>
        /// A null material leaves that part as it is; after RemoveCeiling the ceiling is gone anyway.
        /// </summary>
        public void ApplyMaterials(Material ceilingMat, Material wallMat, Material floorMat)
        {
            if (ceiling != null && ceilingMat != null)
                ceiling.GetComponent<Renderer>().material = ceilingMat;

            for (int i = 0; i < walls.Length; i++)
            {
                if (walls[i] != null && wallMat != null)
                    walls[i].GetComponent<Renderer>().material = wallMat;
            }

            if (floor != null && floorMat != null)
                floor.GetComponent<Renderer>().material = floorMat;
        }

        public void DestroyWall(int side)
        {
            if (walls[side] != null)
            {
                Object.Destroy(walls[side]);
                walls[side] = null;
            }
        }

        private GameObject CreatePiece(string name, Vector3 offset, Vector3 size)
        {
            GameObject piece = GameObject.CreatePrimitive(PrimitiveType.Cube);
            piece.name = name;
            piece.transform.parent = parent;
            piece.transform.position = gridPosition + offset;
            piece.transform.localScale = size;
            return piece;
        }
    }
}
