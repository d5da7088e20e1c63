using UnityEngine;

/// <summary>
/// Keeps the selected level across restarts; stars and unlocks are already in PlayerPrefs.
/// </summary>
public static class SaveAndLoadGame
{
	public static void GetGameData()
	{
		GridManager.LEVEL_SELECTED = PlayerPrefs.GetInt("levelselected", GridManager.LEVEL_SELECTED);
	}

	public static void SaveGameData()
	{
		PlayerPrefs.SetInt("levelselected", GridManager.LEVEL_SELECTED);
	}
}
