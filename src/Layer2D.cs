/// <summary>
/// One map layer: the tile ID of each cell as stored (0 is empty), x the column, y the row from the top.
/// </summary>
public class Layer2D {

	public int Width;
	public int Height;
	private int[] tiles;

	public Layer2D (int width, int height, int[] tiles) {
		Width = width;
		Height = height;
		this.tiles = tiles;
	}

	public int Get (int x, int y) {
		return tiles [y * Width + x];
	}
}
