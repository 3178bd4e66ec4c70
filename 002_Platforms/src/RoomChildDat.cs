/// <summary>
/// A serializable pair of a tile type and a tile index, kept by Unity as plain data.
/// </summary>
[System.Serializable]
public class RoomChildDat
{
    public TileType tileType;
    public int tileIndex;
}
