/*
 * Serializable save record of settings and progress, with progress mostly kept as strings. The
 * constructor fills in defaults, with sound and notifications on.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[System.Serializable]
public class PlayerData
{
	public bool Sound = true;
	public bool Notify = true;
	
	public string Level;
	public string CoinCount;
	public int AllEnemyCount;
	public string Characters;
	public string Powers;
	public string Times;
	public bool GPGSLogin;
	public DateTime UserTime;
	
	public PlayerData()
	{
		Level = string.Empty;
		CoinCount = string.Empty;
		AllEnemyCount = 0;
		Characters = string.Empty;
		Powers = string.Empty;
		Times = string.Empty;
		Sound = true;
		Notify = true;
		GPGSLogin = false;
		UserTime = new DateTime(2010, 1, 1, 1, 1, 1);;
	}
	
	/// <summary>
	/// Equality compares references only; two records with identical fields are not equal.
	/// </summary>
	public static bool operator ==(PlayerData data01, PlayerData data02)
	{
		return object.ReferenceEquals(data01, data02);
	}
		
	public static bool operator !=(PlayerData data01, PlayerData data02)
	{
		return !object.ReferenceEquals(data01, data02);
	}
}
