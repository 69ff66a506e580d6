/*
 * Builds a tile-based stage when the scene starts. Start picks a stage number from the loaded
 * scene's name, then LoadLevelStart reads a TMX map through TMXLoader and walks its "floor",
 * "wall" and "enemy" layers in that order. For each cell whose chip ID has a case, it instantiates
 * the matching prefab and parents it to one runtime "level" object. Cell indices become world
 * positions from the main camera's viewport corners and the size of the "tile3_0" sprite, so row 0
 * sits at the top of the screen. Spawned enemies are kept in listEnemies, which AllStopEnemies
 * walks, so LoadLevelStart must have run before that call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The public GameObject fields are set in the Inspector. Any prefab whose chip ID appears in a map
/// must be assigned, because Unity's Instantiate throws when handed a null original.
/// </summary>
public class LevelManager : MonoBehaviour {
	
	// マップチップの種類
	public enum ChipType {
		// ステージ壁
		OUTWALL = 12,
		/// <summary>
		/// Each number is a tile ID compared directly with the int that Layer2D.Get returns, so
		/// changing one means the maps must use the new ID too. The values must stay distinct,
		/// because many of them are case labels in the same switch and a duplicate label will not
		/// compile.
		/// </summary>
		T_L_WALL = 4,
		T_R_WALL = 5,
		B_L_WALL = 14,
		B_R_WALL = 15,
		T_L_WALL2 = 1,
		T_R_WALL2 = 3,
		B_L_WALL2 = 21,
		B_R_WALL2 = 23,
		LEFTWALL = 13,
		RIGHTWALL = 11,
		TOPWALL= 22,
		BOTTOMWALL = 2,

		/// <summary>
		/// The underscore walls mirror the plain walls 60 IDs higher, so OUTWALL 12 pairs with
		/// _OUTWALL 72 and TOPWALL 22 with _TOPWALL 62.
		/// </summary>
		_OUTWALL = 72,
		/// <summary>
		/// The underscore wall IDs are handled in the wall-layer switch just like the plain ones,
		/// each spawning its own underscore prefab field at z -1.
		/// </summary>
		_T_L_WALL = 64,
		_T_R_WALL = 65,
		_B_L_WALL = 74,
		_B_R_WALL = 75,
		_T_L_WALL2 = 61,
		_T_R_WALL2 = 63,
		_B_L_WALL2 = 81,
		_B_R_WALL2 = 83,
		_LEFTWALL = 71,
		_RIGHTWALL = 73,
		_TOPWALL= 62,
		_BOTTOMWALL = 82,

		// ステージ上
		B_L_TABLE = 111,
		/// <summary>
		/// The table IDs are matched in the wall layer, not the floor layer, so tables spawn at z
		/// -1 alongside walls and bookshelves.
		/// </summary>
		B_R_TABLE = 113,
		BOTTOMTABLE = 112,
		T_L_TABLE = 101,
		T_R_TABLE = 103,
		TOPTABLE = 102,
		
		/// <summary>
		/// These underscore table IDs are also read from the wall layer, and each maps to its own
		/// prefab field.
		/// </summary>
		_B_CHAIR_TABLE = 125,
		_B_L_TABLE = 124,
		_B_R_TABLE = 127,
		_BOTTOMTABLE = 126,
		_O_CHAIR_TABLE = 115,
		_O_TABLE = 114,
		_T_BOOK_TABLE = 106,
		_T_TABLE = 104,

		/// <summary>
		/// Floor and carpet IDs have cases only in the floor-layer switch, so placing one in the
		/// wall or enemy layer spawns nothing there.
		/// </summary>
		FLOOR = 6,
		FLOOR2 = 46,
		FLOOR3 = 118,
		CARPET1 = 76,
		CARPET2 = 77,
		CARPET3 = 78,
		CARPET4 = 86,
		CARPET5 = 87,
		CARPET6 =88,
		CARPET7 = 96,
		CARPET8 = 97,
		CARPET9 = 98,
		
		/// <summary>
		/// Bookshelf IDs are matched in the wall layer, so a bookshelf spawns at wall depth, z -1.
		/// </summary>
		BOOKSHELF = 10,
		BOOKSHELF2 = 30,
		/// <summary>
		/// BOOK, VASE, CLOCK and RANTAN have cases only in the enemy-layer switch, and only those
		/// spawned objects go into listEnemies.
		/// </summary>
		BOOK = 41,
		VASE = 42,
		CLOCK = 55,
		RANTAN = 54,
	}

	/* タイムマネージャー */
	public TimeManager timeManager;

	/// <summary>
	/// Not used: every spawned tile is parented to the runtime "level" object instead.
	/// </summary>
	public GameObject stageCellHolder;
	// 床
	public GameObject floorPrefab;
	public GameObject floorPrefab2;
	public GameObject floorPrefab3;
	public GameObject carpet1;
	public GameObject carpet2;
	public GameObject carpet3;
	public GameObject carpet4;
	public GameObject carpet5;
	public GameObject carpet6;
	public GameObject carpet7;
	public GameObject carpet8;
	public GameObject carpet9;

	// ステージ壁
	public GameObject outwallPrefab;
	/// <summary>
	/// Each plain wall chip ID uses exactly one of these prefabs in the wall-layer switch. The
	/// field names roughly follow the enum names.
	/// </summary>
	public GameObject topwallPrefab;
	public GameObject bottomwallPrefab;
	public GameObject rightwallPrefab;
	public GameObject leftwallPrefab;
	public GameObject t_l_wallPrefab;
	public GameObject t_l_wallPrefab2;
	public GameObject t_r_wallPrefab;
	public GameObject t_r_wallPrefab2;
	public GameObject b_l_wallPrefab;
	public GameObject b_l_wallPrefab2;
	public GameObject b_r_wallPrefab;
	public GameObject b_r_wallPrefab2;

	/// <summary>
	/// Prefabs for the underscore wall IDs, picked in the second half of the wall-layer switch.
	/// </summary>
	public GameObject _outwallPrefab;
	public GameObject _topwallPrefab;
	public GameObject _bottomwallPrefab;
	public GameObject _rightwallPrefab;
	public GameObject _leftwallPrefab;
	public GameObject _t_l_wallPrefab;
	public GameObject _t_l_wallPrefab2;
	public GameObject _t_r_wallPrefab;
	public GameObject _t_r_wallPrefab2;
	public GameObject _b_l_wallPrefab;
	public GameObject _b_l_wallPrefab2;
	public GameObject _b_r_wallPrefab;
	public GameObject _b_r_wallPrefab2;
	// ステージ上
	public GameObject b_l_tabelePrefab;
	/// <summary>
	/// The table prefab fields pair one-to-one with the table chip IDs in the wall-layer switch.
	/// </summary>
	public GameObject b_r_tabelePrefab;
	public GameObject bottomtabelePrefab;
	public GameObject t_l_tabelePrefab;
	public GameObject t_r_tabelePrefab;
	public GameObject top_tabelePrefab;

	public GameObject _b_chair_tabelePrefab;
	public GameObject _b_l_tabelePrefab;
	public GameObject _b_r_tabelePrefab;
	public GameObject _bottomtabelePrefab;
	public GameObject _o_chair_tabelePrefab;
	public GameObject _o_tabelePrefab;
	public GameObject _t_book_tabelePrefab;
	public GameObject _t_tabelePrefab;

	public GameObject bookshelf;
	public GameObject bookshelf2;

	// 敵
	public GameObject rantanPrefab;
	/// <summary>
	/// The book and vase prefabs need an Enemy component and the lantern prefab needs a
	/// LanternController. Without them, the GetComponent calls in the enemy pass return null and
	/// the call that follows throws.
	/// </summary>
	public GameObject clockPrefab;
	public GameObject bookPrefab;
	public GameObject vasePrefab;

	/// <summary>
	/// Not used.
	/// </summary>
	private GameObject gameScene;
	/// <summary>
	/// Created in Start and used as the parent of every spawned object. Calling LoadLevelStart
	/// before Start has run would dereference a null level. Calling it a second time adds another
	/// full set of tiles under the same object, since nothing here destroys the earlier ones.
	/// </summary>
	private GameObject level;

	/* ステージ上の敵のリスト */
	private List<GameObject> listEnemies;

	/* ステージレベル */
	private int stageLevel;
	
	/* ロード */
	private void Start() {
		/* レベルオブジェクト */
		level = new GameObject();
		level.name = "level";
		/* ステージセット */
		if (Application.loadedLevelName == "Stage1") {
			// Scene names other than the three listed leave stageLevel at its default of 0, so
			// LoadLevelStart then asks for "Levels/000".
			stageLevel = 1;
		} else if (Application.loadedLevelName == "Stage2") {
			stageLevel = 2;
		} else if (Application.loadedLevelName == "Stage3") {
			stageLevel = 3;
		} 
		// The load runs only after level exists, because every tile spawned during it is parented
		// to level.
		LoadLevelStart ();
	}

	/* 読み込み開始関数 */
	public void LoadLevelStart() {
		/* tmxローダー */
		TMXLoader tmxLoader = new TMXLoader ();
		/* レベルのロード開始 */
		string levelName = string.Format("Levels/{0:D3}", stageLevel);
		// The D3 format pads the stage number to three digits, so stage 2 becomes "Levels/002" and
		// stage 12 becomes "Levels/012".
		tmxLoader.Load (levelName);
		/* 床 */
		Layer2D floorLayer = tmxLoader.GetLayer ("floor");
		Debug.Log ("floorLayer.Height = " + floorLayer.Height);
		Debug.Log ("floorLayer.Width = " + floorLayer.Width);
		// Rows form the outer loop and columns the inner one. Because GetChipY counts downward
		// from the top edge, y = 0 is the top row on screen.
		for (int y = 0; y < floorLayer.Height; y++) {
			for (int x = 0;  x < floorLayer.Width; x++) {
					// Any ID without a matching case falls through the switch and creates nothing.
					// That includes wall or enemy IDs that happen to sit in this layer.
					int type = floorLayer.Get (x, y);
					// This logs once per cell, whether or not a tile spawns; a 20 by 15 map prints
					// 300 lines here.
					Debug.Log ("w type = " + type);
					switch (type) {
					/* 床 */
					case (int)ChipType.FLOOR:
						// Floor and carpet tiles use z 0, the wall layer uses -1 and enemies use
						// -2, so the three layers sit at separate depths.
						Vector3 floorPos = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject floorobj = (GameObject)Instantiate (floorPrefab, floorPos, Quaternion.identity);
						// Parenting to level gathers the whole stage under one hierarchy object.
						// It does not move the tile, since the world position was already set by
						// Instantiate.
						floorobj.transform.parent = level.transform;
						break;
					/* 床2 */
					case (int)ChipType.FLOOR2:
						Vector3 floorPos2 = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject floorobj2 = (GameObject)Instantiate (floorPrefab2, floorPos2, Quaternion.identity);
						floorobj2.transform.parent = level.transform;
						break;
					/* 床3 */
					case (int)ChipType.FLOOR3:
						Vector3 floorPos3 = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject floorobj3 = (GameObject)Instantiate (floorPrefab3, floorPos3, Quaternion.identity);
						floorobj3.transform.parent = level.transform;
						break;
					/* カーペット */
					case (int)ChipType.CARPET1:
						Vector3 carpetPos = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject carpetobj = (GameObject)Instantiate (carpet1, carpetPos, Quaternion.identity);
						carpetobj.transform.parent = level.transform;
						break;
					case (int)ChipType.CARPET2:
						Vector3 carpetPos2 = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject carpetobj2 = (GameObject)Instantiate (carpet2, carpetPos2, Quaternion.identity);
						carpetobj2.transform.parent = level.transform;
						break;
					case (int)ChipType.CARPET3:
						Vector3 carpetPos3 = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject carpetobj3 = (GameObject)Instantiate (carpet3, carpetPos3, Quaternion.identity);
						carpetobj3.transform.parent = level.transform;
						break;
					case (int)ChipType.CARPET4:
						Vector3 carpetPos4 = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject carpetobj4 = (GameObject)Instantiate (carpet4, carpetPos4, Quaternion.identity);
						carpetobj4.transform.parent = level.transform;
						break;
					case (int)ChipType.CARPET5:
						Vector3 carpetPos5 = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject carpetobj5 = (GameObject)Instantiate (carpet5, carpetPos5, Quaternion.identity);
						carpetobj5.transform.parent = level.transform;
						break;
					case (int)ChipType.CARPET6:
						Vector3 carpetPos6 = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject carpetobj6 = (GameObject)Instantiate (carpet6, carpetPos6, Quaternion.identity);
						carpetobj6.transform.parent = level.transform;
						break;
					case (int)ChipType.CARPET7:
						Vector3 carpetPos7 = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject carpetobj7 = (GameObject)Instantiate (carpet7, carpetPos7, Quaternion.identity);
						carpetobj7.transform.parent = level.transform;
						break;
					case (int)ChipType.CARPET8:
						Vector3 carpetPos8 = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject carpetobj8 = (GameObject)Instantiate (carpet8, carpetPos8, Quaternion.identity);
						carpetobj8.transform.parent = level.transform;
						break;
					case (int)ChipType.CARPET9:
						Vector3 carpetPos9 = new Vector3 (GetChipX (x), GetChipY (y), 0);
						GameObject carpetobj9 = (GameObject)Instantiate (carpet9, carpetPos9, Quaternion.identity);
						carpetobj9.transform.parent = level.transform;
						break;
					}
			}
		}

			/* 壁 */
		Layer2D wallLayer = tmxLoader.GetLayer ("wall");
		// The wall layer's own Height and Width bound this pass, so it does not have to match the
		// floor layer's size.
		for (int y = 0; y < wallLayer.Height; y++) {
			for (int x = 0;  x < wallLayer.Width; x++) {
				int type = wallLayer.Get (x, y);
				switch (type) {
				//---------------------------------------
				/* ステージ壁 */
				case (int)ChipType.OUTWALL:
					// Unlike the floor pass, this pass logs only the IDs that matched a case.
					Debug.Log ("type =  " + type);
					// Every wall-layer object gets z -1, the middle depth between floor tiles at 0
					// and enemies at -2.
					Vector3 outwallPos = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj = (GameObject)Instantiate (outwallPrefab, outwallPos, Quaternion.identity);
					outwallobj.transform.parent = level.transform;
					break;

				case (int)ChipType.LEFTWALL:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos2 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj2 = (GameObject)Instantiate (leftwallPrefab, outwallPos2, Quaternion.identity);
					outwallobj2.transform.parent = level.transform;
					break;

				case (int)ChipType.RIGHTWALL:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos3 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj3 = (GameObject)Instantiate (rightwallPrefab, outwallPos3, Quaternion.identity);
					outwallobj3.transform.parent = level.transform;
					break;

				case (int)ChipType.TOPWALL:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos4 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj4 = (GameObject)Instantiate (topwallPrefab, outwallPos4, Quaternion.identity);
					outwallobj4.transform.parent = level.transform;
					break;

				case (int)ChipType.BOTTOMWALL:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos5 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj5 = (GameObject)Instantiate (bottomwallPrefab, outwallPos5, Quaternion.identity);
					outwallobj5.transform.parent = level.transform;
					break;

				case (int)ChipType.T_L_WALL:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos6 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj6 = (GameObject)Instantiate (t_l_wallPrefab, outwallPos6, Quaternion.identity);
					outwallobj6.transform.parent = level.transform;
					break;

				case (int)ChipType.T_R_WALL:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos7 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj7 = (GameObject)Instantiate (t_r_wallPrefab, outwallPos7, Quaternion.identity);
					outwallobj7.transform.parent = level.transform;
					break;

				case (int)ChipType.B_R_WALL:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos8 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj8 = (GameObject)Instantiate (b_r_wallPrefab, outwallPos8, Quaternion.identity);
					outwallobj8.transform.parent = level.transform;
					break;

				case (int)ChipType.B_L_WALL:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos9 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj9 = (GameObject)Instantiate (b_l_wallPrefab, outwallPos9, Quaternion.identity);
					outwallobj9.transform.parent = level.transform;
					break;

				case (int)ChipType.T_L_WALL2:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos10 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj10 = (GameObject)Instantiate (t_l_wallPrefab2, outwallPos10, Quaternion.identity);
					outwallobj10.transform.parent = level.transform;
					break;

				case (int)ChipType.T_R_WALL2:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos11 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj11 = (GameObject)Instantiate (t_r_wallPrefab2, outwallPos11, Quaternion.identity);
					outwallobj11.transform.parent = level.transform;
					break;

				case (int)ChipType.B_R_WALL2:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos12 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj12 = (GameObject)Instantiate (b_r_wallPrefab2, outwallPos12, Quaternion.identity);
					outwallobj12.transform.parent = level.transform;
					break;

				case (int)ChipType.B_L_WALL2:
					Debug.Log ("type =  " + type);
					Vector3 outwallPos13 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject outwallobj13 = (GameObject)Instantiate (b_l_wallPrefab2, outwallPos13, Quaternion.identity);
					outwallobj13.transform.parent = level.transform;
					break;

				//---------------------------------------
				/* ステージ上 */
				case (int)ChipType.BOOKSHELF:
					Debug.Log ("type =  " + type);
					Vector3 bookshelfPos = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject bookshelfobj = (GameObject)Instantiate (bookshelf, bookshelfPos, Quaternion.identity);
					bookshelfobj.transform.parent = level.transform;
					break;

				case (int)ChipType.BOOKSHELF2:
					Debug.Log ("type =  " + type);
					Vector3 bookshelfPos2 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject bookshelfobj2 = (GameObject)Instantiate (bookshelf2, bookshelfPos2, Quaternion.identity);
					bookshelfobj2.transform.parent = level.transform;
					break;

				// From here on, the underscore wall cases repeat the plain ones, with only the
				// prefab field changed.
				case (int)ChipType._OUTWALL:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj = (GameObject)Instantiate (_outwallPrefab, _outwallPos, Quaternion.identity);
					_outwallobj.transform.parent = level.transform;
					break;

				case (int)ChipType._LEFTWALL:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos2 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj2 = (GameObject)Instantiate (_leftwallPrefab, _outwallPos2, Quaternion.identity);
					_outwallobj2.transform.parent = level.transform;
					break;

				case (int)ChipType._RIGHTWALL:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos3 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj3 = (GameObject)Instantiate (_rightwallPrefab, _outwallPos3, Quaternion.identity);
					_outwallobj3.transform.parent = level.transform;
					break;

				case (int)ChipType._TOPWALL:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos4 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj4 = (GameObject)Instantiate (_topwallPrefab, _outwallPos4, Quaternion.identity);
					_outwallobj4.transform.parent = level.transform;
					break;

				case (int)ChipType._BOTTOMWALL:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos5 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj5 = (GameObject)Instantiate (_bottomwallPrefab, _outwallPos5, Quaternion.identity);
					_outwallobj5.transform.parent = level.transform;
					break;

				case (int)ChipType._T_L_WALL:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos6 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj6 = (GameObject)Instantiate (_t_l_wallPrefab, _outwallPos6, Quaternion.identity);
					_outwallobj6.transform.parent = level.transform;
					break;

				case (int)ChipType._T_R_WALL:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos7 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj7 = (GameObject)Instantiate (_t_r_wallPrefab, _outwallPos7, Quaternion.identity);
					_outwallobj7.transform.parent = level.transform;
					break;

				case (int)ChipType._B_R_WALL:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos8 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj8 = (GameObject)Instantiate (_b_r_wallPrefab, _outwallPos8, Quaternion.identity);
					_outwallobj8.transform.parent = level.transform;
					break;

				case (int)ChipType._B_L_WALL:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos9 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj9 = (GameObject)Instantiate (_b_l_wallPrefab, _outwallPos9, Quaternion.identity);
					_outwallobj9.transform.parent = level.transform;
					break;

				case (int)ChipType._T_L_WALL2:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos10 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj10 = (GameObject)Instantiate (_t_l_wallPrefab2, _outwallPos10, Quaternion.identity);
					_outwallobj10.transform.parent = level.transform;
					break;

				case (int)ChipType._T_R_WALL2:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos11 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj11 = (GameObject)Instantiate (_t_r_wallPrefab2, _outwallPos11, Quaternion.identity);
					_outwallobj11.transform.parent = level.transform;
					break;

				case (int)ChipType._B_R_WALL2:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos12 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj12 = (GameObject)Instantiate (_b_r_wallPrefab2, _outwallPos12, Quaternion.identity);
					_outwallobj12.transform.parent = level.transform;
					break;

				case (int)ChipType._B_L_WALL2:
					Debug.Log ("type =  " + type);
					Vector3 _outwallPos13 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _outwallobj13 = (GameObject)Instantiate (_b_l_wallPrefab2, _outwallPos13, Quaternion.identity);
					_outwallobj13.transform.parent = level.transform;
					break;



				//---------------------------------------
				/* テーブル */
				case (int)ChipType.B_L_TABLE:
					// The table cases follow the same pattern: place at the cell centre at z -1,
					// then parent to level.
					Debug.Log ("type =  " + type);
					Vector3 tablePos = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject tableobj = (GameObject)Instantiate (b_l_tabelePrefab, tablePos, Quaternion.identity);
					tableobj.transform.parent = level.transform;
					break;

				case (int)ChipType.B_R_TABLE:
					Debug.Log ("type =  " + type);
					Vector3 tablePos2 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject tableobj2 = (GameObject)Instantiate (b_r_tabelePrefab, tablePos2, Quaternion.identity);
					tableobj2.transform.parent = level.transform;
					break;

				case (int)ChipType.BOTTOMTABLE:
					Debug.Log ("type =  " + type);
					Vector3 tablePos3 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject tableobj3 = (GameObject)Instantiate (bottomtabelePrefab, tablePos3, Quaternion.identity);
					tableobj3.transform.parent = level.transform;
					break;

			
				case (int)ChipType.T_L_TABLE:
					Debug.Log ("type =  " + type);
					Vector3 tablePos4 = new Vector3 (GetChipX (x), GetChipY(y), -1);
					GameObject tableobj4 = (GameObject)Instantiate (t_l_tabelePrefab, tablePos4, Quaternion.identity);
					tableobj4.transform.parent = level.transform;
					break;

				case (int)ChipType.T_R_TABLE:
					Debug.Log ("type =  " + type);
					Vector3 tablePos5 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject tableobj5 = (GameObject)Instantiate (t_r_tabelePrefab, tablePos5, Quaternion.identity);
					tableobj5.transform.parent = level.transform;
					break;

				case (int)ChipType.TOPTABLE:
					Debug.Log ("type =  " + type);
					Vector3 tablePos6 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject tableobj6 = (GameObject)Instantiate (top_tabelePrefab, tablePos6, Quaternion.identity);
					tableobj6.transform.parent = level.transform;
					break;
				//------------------------------

				case (int)ChipType._B_CHAIR_TABLE:
					// The underscore table cases spawn their own prefabs in the same way, with no
					// component setup.
					Debug.Log ("type =  " + type);
					Vector3 _tablePos = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _tableobj = (GameObject)Instantiate (_b_chair_tabelePrefab, _tablePos, Quaternion.identity);
					_tableobj.transform.parent = level.transform;
					break;

				case (int)ChipType._B_L_TABLE:
					Debug.Log ("type =  " + type);
					Vector3 _tablePos2 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _tableobj2 = (GameObject)Instantiate (_b_l_tabelePrefab, _tablePos2, Quaternion.identity);
					_tableobj2.transform.parent = level.transform;
					break;

				case (int)ChipType._B_R_TABLE:
					Debug.Log ("type =  " + type);
					Vector3 _tablePos3 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _tableobj3 = (GameObject)Instantiate (_b_r_tabelePrefab, _tablePos3, Quaternion.identity);
					_tableobj3.transform.parent = level.transform;
					break;

				case (int)ChipType._BOTTOMTABLE:
					Debug.Log ("type =  " + type);
					Vector3 _tablePos4 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _tableobj4 = (GameObject)Instantiate (_bottomtabelePrefab, _tablePos4, Quaternion.identity);
					_tableobj4.transform.parent = level.transform;
					break;

				case (int)ChipType._O_CHAIR_TABLE:
					Debug.Log ("type =  " + type);
					Vector3 _tablePos5 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _tableobj5 = (GameObject)Instantiate (_o_chair_tabelePrefab, _tablePos5, Quaternion.identity);
					_tableobj5.transform.parent = level.transform;
					break;

				case (int)ChipType._O_TABLE:
					Debug.Log ("type =  " + type);
					Vector3 _tablePos6 = new Vector3 (GetChipX (x), GetChipY(y), -1);
					GameObject _tableobj6 = (GameObject)Instantiate (_o_tabelePrefab, _tablePos6, Quaternion.identity);
					_tableobj6.transform.parent = level.transform;
					break;

				case (int)ChipType._T_BOOK_TABLE:
					Debug.Log ("type =  " + type);
					Vector3 _tablePos7 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _tableobj7 = (GameObject)Instantiate (_t_book_tabelePrefab, _tablePos7, Quaternion.identity);
					_tableobj7.transform.parent = level.transform;
					break;

				case (int)ChipType._T_TABLE:
					Debug.Log ("type =  " + type);
					Vector3 _tablePos8 = new Vector3 (GetChipX (x), GetChipY (y), -1);
					GameObject _tableobj8 = (GameObject)Instantiate (_t_tabelePrefab, _tablePos8, Quaternion.identity);
					_tableobj8.transform.parent = level.transform;
					break;
				
				//------------------------------

				}
			}
		}

		// A new list replaces any earlier one before the enemy pass. After a reload,
		// AllStopEnemies reaches only this load's enemies, even though earlier objects may still
		// exist.
		listEnemies = new List<GameObject> ();		/* リストリセット */

			/* 敵 */
		Layer2D enemyLayer = tmxLoader.GetLayer ("enemy");
		// The enemy layer is the third and last pass, and it is the only one that records what it
		// spawns.
		for (int y = 0; y < enemyLayer.Height; y++) {
			for (int x = 0;  x < enemyLayer.Width; x++) {
				int type = enemyLayer.Get (x, y);
				// Like the floor pass, this logs every cell in the enemy layer, including cells
				// that spawn nothing.
				Debug.Log ("w type = " + type);
				switch (type) {

				/* 提灯 */
				case (int)ChipType.RANTAN:
					// Enemies sit at z -2, the most negative depth used in this file.
					Vector3 lanternPos = new Vector3 (GetChipX (x), GetChipY (y), -2);
					GameObject lanternobj = (GameObject)Instantiate (rantanPrefab, lanternPos, Quaternion.identity);
					lanternobj.transform.parent = level.transform;
					// The lantern goes into listEnemies even though no Enemy.Init is called on it.
					// AllStopEnemies tolerates entries whose Enemy lookup returns null.
					listEnemies.Add(lanternobj);
					// The lantern gets this manager's TimeManager reference, so timeManager should
					// be assigned before Start runs or the lantern receives null.
					lanternobj.GetComponent<LanternController> ().timeManager = timeManager;
					break;


				/* 時計 */
				case (int)ChipType.CLOCK:
					// The clock is placed and listed but gets no Init call and no component setup
					// here.
					Vector3 clockPos = new Vector3 (GetChipX (x), GetChipY (y), -2);
					GameObject clockobj = (GameObject)Instantiate (clockPrefab, clockPos, Quaternion.identity);
					clockobj.transform.parent = level.transform;
					listEnemies.Add (clockobj);
					break;

				/* 本 */
				case (int)ChipType.BOOK:
					Vector3 bookPos = new Vector3 (GetChipX (x), GetChipY (y), -2);
					GameObject bookobj = (GameObject)Instantiate (bookPrefab, bookPos, Quaternion.identity);
					bookobj.transform.parent = level.transform;
					// Init runs right after the object is placed and parented, and before it is
					// added to the list. A book prefab without an Enemy component throws at this
					// line.
					bookobj.GetComponent<Enemy> ().Init (EnemyType.BOOK);
					listEnemies.Add (bookobj);
					break;

				/* 壺 */
				case (int)ChipType.VASE:
					Vector3 vasePos = new Vector3 (GetChipX (x), GetChipY (y), -2);
					GameObject vaseobj = (GameObject)Instantiate (vasePrefab, vasePos, Quaternion.identity);
					vaseobj.transform.parent = level.transform;
					// The vase goes through the same setup as the book, differing only in its
					// EnemyType.
					vaseobj.GetComponent<Enemy> ().Init (EnemyType.VASE);
					listEnemies.Add (vaseobj);
					break;
				}
			}
		}

	}

	/* チップ数から、座標へ変換 */
	private float GetChipX(int i) {
		// Returns the world x of the centre of column i. It starts from the camera's bottom-left
		// world point and steps by the tile width: with the left edge at -8 and a width of 0.64, i
		// = 2 gives -8 + 1.28 + 0.32 = -6.4. Camera.main must exist, or this throws.
		Vector3 leftbottom = Camera.main.ViewportToWorldPoint (Vector3.zero);	/* 左下の座標を取得（ワールド座標に直す） */
		// The sprite sheet is loaded on every call, so each spawned cell triggers a
		// Resources.LoadAll for x and another for y. If no sprite named "tile3_0" is found,
		// tileSprite is null and reading its bounds throws.
		Sprite tileSprite = GetMultiSprite ("tile3","tile3_0");
		float spW = tileSprite.bounds.size.x;
		return leftbottom.x + spW * i + spW / 2;
	}
	
	private float GetChipY(int j) {
		// Returns the world y of the centre of row j, counting down from the camera's top-right
		// world point. With the top at 5 and a spacing of 0.64, j = 0 gives 5 - 0 - 0.32 = 4.68,
		// and j = 1 gives 4.04.
		Vector3 righttop = Camera.main.ViewportToWorldPoint (Vector3.one);	/* 右上の座標を取得（ワールド座標に直す） */
		Sprite tileSprite = GetMultiSprite ("tile3","tile3_0");
		float spH = tileSprite.bounds.size.x;
		return righttop.y - spH * j - spH / 2;
	}
	
	/* 複数スプライトファイル取得用 Load → LoadAll */
	Sprite GetMultiSprite(string fileName,string spName) {
		// LoadAll returns every Sprite stored under that Resources path, including the sub-sprites
		// of a sliced sheet. Array.Find then returns the first one whose name matches exactly, or
		// null when none does.
		Sprite[] sprites = Resources.LoadAll <Sprite>(fileName);
		return System.Array.Find<Sprite>(sprites, (Sprite sp) => sp.name.Equals(spName));
	}

	private void Update() {
	}

	/// <summary>
	/// Tells each listed enemy to stop. This needs LoadLevelStart to have run first: before that,
	/// listEnemies is null and the foreach throws.
	/// </summary>
	public void AllStopEnemies() {
		// Objects with no Enemy component are skipped by the null check, so only components that
		// have StopMove are called.
		foreach (GameObject obj in listEnemies) {
			Enemy ene = obj.GetComponent<Enemy> ();
			// Lanterns are in the list too, and have no Enemy.
			if (ene != null) ene.StopMove ();
		}
	}
}
