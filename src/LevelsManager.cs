/*
 * Loads one level from a text resource and lays its bricks out to fit the camera view. LoadLevel
 * reads header lines for the level number, move limit and three star scores, then parses the
 * remaining lines into a 14×10 grid of two-digit cell codes. CreateLevel walks that grid, clones
 * the brick prefab under parentBrick for each filled cell and gives each clone its type through
 * SetBlockMaterial. GetLevel runs both steps in that order and then sets isReady. Awake must run
 * first, because it allocates the grid and registers the shared Instance.
 */
using UnityEngine;
using System;
using System.IO;

public class LevelsManager : MonoBehaviour
{

	//Levels In Editor
	[HideInInspector]
	public int
		TargetStar1;
	[HideInInspector]public int TargetStar2; 
	[HideInInspector]public  int TargetStar3;

	[HideInInspector]
	public int LimitLevel;
	[HideInInspector]
	public int LevelNumber;


	//Первый элемент префаб блока
	public GameObject brick;

	//Родительский объект
	public GameObject parentBrick;

	//Данные блоков (для редактора)
	public Material[] Materials;
	//меняется в зависимости от размера уровня

	//размеры объекта, центр области
	public float startY;
	public float startX;

	//Текстовые  данные
	public TextAsset itemsDB;

	//Количество блоков для разбивания
	public int SumBricks;
	//Готов уровень или нет
	public bool isReady;


	//Сцылка на себя
	public static LevelsManager Instance { get; set; }

	/// <summary>
	/// Cell codes for the loaded level, indexed [row, col]. Codes 0 and 99 leave a gap, 20 places a
	/// brick that SumBricks does not count, and every other code places a counted brick.
	/// </summary>
	private int[,] matrix;

	//размер матрици
	private const int ROW = 14;
	private const int COL = 10;

	//Иницилизация менеджера(провекра)
	void Awake ()
	{
		// A later instance returns here before allocating its own matrix, so levels can only be
		// built through the instance stored in Instance.
		if (Instance != null)
			return;
		Instance = this;
		matrix = new int[ROW, COL];
		ZeroMat ();
		isReady = false;
	}

	//Дубликат звезд в меню и в игре
	public int GetStarsLevel ()
	{
		int stars = 0;


		// Each threshold adds one star independently. With targets 100/200/300 and a score of 250,
		// two stars are returned.
		if (GameManager.Instance.Score >= TargetStar1)
			stars++;
		if (GameManager.Instance.Score >= TargetStar2)
			stars++;
		if (GameManager.Instance.Score >= TargetStar3)
			stars++;
		return stars;
	}

	//Обновить текстовые данные про цель
	public void UpdateTriggers ()
	{
	}

	//Получить макс уровень
	public int GetMaxLevel ()
	{
		// Counts every text asset under Resources/Levels, so each text file placed there raises
		// the reported maximum by one.
		TextAsset[] textFiles = Resources.LoadAll<TextAsset> ("Levels/");
		return textFiles.Length;
	}

	//Получить Уровень
	public void GetLevel (int level)
	{
		// CreateLevel reads the matrix and targets that LoadLevel fills in, so the load has to
		// happen first.
		LoadLevel (level);
		CreateLevel ();
		isReady = true;
	}


	//Загрузить данные уоовня с ресурсов
	void LoadLevel (int level)
	{
		// Level 0 is treated as level 1, so the first file is loaded.
		if (level == 0)
			level = 1;
		itemsDB = Resources.Load ("Levels/" + level) as TextAsset;
		var text = itemsDB.text;


		// Blank lines are dropped, so a blank line inside the header moves every later field up
		// one index.
		var readText = text.Split (new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        

		if (string.IsNullOrEmpty (readText.ToString ()))
			readText = File.ReadAllLines (Application.dataPath + "/Resouces/Levels/" + (level - 1) + ".txt");

		int rowMat = 0;
		for (int x = 0; x < readText.Length; x++) {
			if (x == 0) {
				int.TryParse (readText [x], out LevelNumber);
			} else 	if (x == 1) {
				int.TryParse (readText [x], out LimitLevel);
			} else if (x == 2) {
				int.TryParse (readText [x], out TargetStar1);
			} else if (x == 3) {
				int.TryParse (readText [x], out TargetStar2);
			} else if (x == 4) {
				int.TryParse (readText [x], out TargetStar3);
			} else { 
                
				// A row holds ten two-character codes, each followed by one separator, so the
				// offsets go 0, 3, 6 and so on. For example, "10 11 00…" gives 10, 11, 0. A row
				// shorter than 29 characters makes Substring throw.
				int speceSeparator = 0;
				for (int y = 0; y < COL; y++) {
					int.TryParse (readText [x].Substring (speceSeparator, 2), out matrix [rowMat, y]);
					speceSeparator += 3;
				}
				rowMat++;
			}

		}
		// The number read from the header is replaced by the requested level, so the header value
		// never survives past this line.
		LevelNumber = level;
		// Stores the level's limit under TargetLevelN. The map screen shows that value as the
		// target score. A limit of 0 or less leaves the stored value untouched.
		if (PlayerPrefs.GetInt ("TargetLevel" + level) != LimitLevel && LimitLevel > 0) {
			PlayerPrefs.SetInt ("TargetLevel" + level, LimitLevel);
		}
		Debug.Log ("LEVEL: " + LevelNumber + "  Limit: " + LimitLevel + " " + TargetStar1 + "/" + TargetStar2 + "/" + TargetStar3);
	}

	//Создание уровня
	public void CreateLevel ()
	{
		float widthPos = 0, heightPos = 0;
  
		// Resetting the count lets a repeat call start from zero instead of adding to the previous
		// level's total.
		if (SumBricks > 0) {
			SumBricks = 0;
		}

//получить размер экрана

		double screenWidth = Camera.main.orthographicSize * 2d * Screen.width / Screen.height;
		// World height is twice the orthographic size, and width follows the aspect ratio. Size 5
		// on a 1080×1920 screen gives 10 high by 5.625 wide.
		double screenHeight = Camera.main.orthographicSize * 2d;
		Debug.Log ("Height Screen  " + Screen.currentResolution.height + "  Width " + screenWidth);

//просчет размера поля 
//просчет размера блоков ,центр області(где они появляються)
		startY = (float)(screenHeight * 0.65f) / 2;
		double screenWidthTemp = screenWidth;
		startX = -(float)screenWidth / 2;
		// Each brick is a tenth of the screen width wide and half that tall, so ten columns
		// exactly fill the width. A width of 5.625 gives bricks of 0.5625 by 0.28125.
		screenWidthTemp *= 0.1f;
//размер блоков
		brick.transform.localScale = new Vector2 ((float)screenWidthTemp, (float)screenWidthTemp / 2);
 
		// Starting half a brick below zero means the first row's step puts heightPos at the centre
		// of row 0, half a brick below startY.
		heightPos -= brick.transform.localScale.y / 2;

//цикл ряда

		for (int row = 0; row < ROW; row++) {
			// The same half step applies to columns. Column 0's centre sits half a brick right of
			// startX; with the numbers above, column 0 is at x −2.53125 and column 9 at 2.53125.
			widthPos = -brick.transform.localScale.x / 2;
			heightPos += brick.transform.localScale.y;


//цикл колонок

			for (int col = 0; col < COL; col++) {
				widthPos += brick.transform.localScale.x;
				// Code 20 bricks are placed but left out of SumBricks, so SumBricks only counts
				// bricks of other codes.
				if (matrix [row, col] != 20 && matrix [row, col] != 99 && matrix [row, col] != 0) {
					SumBricks++;
				}
				if (matrix [row, col] != 99 && matrix [row, col] != 0) {
//позиция относительно начала(центра)
					Vector3 temp = new Vector3 (startX + widthPos, startY - heightPos);

					GameObject tempBrick = Instantiate (brick, temp, Quaternion.identity);

//дать тип блоку
					SetBlockMaterial (tempBrick, matrix [row, col]);

//коренной для блоков
					tempBrick.transform.SetParent (parentBrick.transform);

					

					tempBrick.tag = "Brick";
					Debug.Log (matrix.LongLength);
				}
			}
		}
 
		// Shifts the whole brick group vertically by screen width. A width of 5.625 gives 0.4 +
		// (5.46 − 5.625) × 0.1 = 0.3835.
		parentBrick.transform.localPosition = new Vector3 (parentBrick.transform.localPosition.x, 0.4f + (5.46f - (float)screenWidth) * (0.1f), parentBrick.transform.localPosition.z);


		for (int row = 0; row < ROW; row++) {
			for (int col = 0; col < COL; col++) {
				Debug.Log (matrix [row, col]);
			}
		}
	}

	/// Дать тип блоку по жесткому индексу (что бы все совпадало)
	/// <param name="block">блок.</param>
	/// <param name="index">Индекс типа блока.</param>
	public void SetBlockMaterial (GameObject block, int index)
	{
		// Codes with no case here leave the clone's type at whatever the prefab carries.
		switch (index) {

		case 23:
			block.GetComponentInChildren<Block_Script> ().CurrentType = Block_Script.TypeBrick.gold;
			break;
		case 22:
			block.GetComponentInChildren<Block_Script> ().CurrentType = Block_Script.TypeBrick.silver;
			break;
		case 21:
			block.GetComponentInChildren<Block_Script> ().CurrentType = Block_Script.TypeBrick.bronze;
			break;
		case 20:
			block.GetComponentInChildren<Block_Script> ().CurrentType = Block_Script.TypeBrick.block;
			break;
		case 10:
			block.GetComponentInChildren<Block_Script> ().CurrentType = Block_Script.TypeBrick.blue;
			break;
		case 11:
			block.GetComponentInChildren<Block_Script> ().CurrentType = Block_Script.TypeBrick.green;
			break;
		case 12:
			block.GetComponentInChildren<Block_Script> ().CurrentType = Block_Script.TypeBrick.white;
			break;
		case 13:
			block.GetComponentInChildren<Block_Script> ().CurrentType = Block_Script.TypeBrick.purple;
			break;
		case 14:
			block.GetComponentInChildren<Block_Script> ().CurrentType = Block_Script.TypeBrick.red;
			break;
		case 15:
			block.GetComponentInChildren<Block_Script> ().CurrentType = Block_Script.TypeBrick.yellow;
			break;

	
		}
        
	}

	//Обнулить господствьющую матрицу
	void ZeroMat ()
	{
		// Clears every cell, so a new matrix starts with no bricks before any level is parsed.
		for (int row = 0; row < ROW; row++) {
			for (int col = 0; col < COL; col++) {
				matrix [row, col] = 0;
			}
		}
	}

	public int GetDataLevel (int level)
	{
		itemsDB = Resources.Load ("Levels/" + level) as TextAsset;
		var text = itemsDB.text;
		var readText = text.Split (new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

		Debug.Log (readText [0]);
		if (string.IsNullOrEmpty (readText.ToString ()))
			readText = File.ReadAllLines (Application.dataPath + "/Resouces/Levels/" + (level - 1) + ".txt");
		int target;
		int.TryParse (readText [1], out target);
		return target;
	}
}
