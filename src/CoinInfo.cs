using System;
using UnityEngine;

/// <summary>
/// Where the level editor placed a coin, trap or item: its position on the board, its turn, and
/// the key, index and block that name it.
/// </summary>
[Serializable]
public class CoinInfo
{
	[Serializable]
	public struct CoinTransform
	{
		public float rot;
	}

	public Vector3 worldPos;
	public CoinTransform ct;
	public string key;
	public int index;
	public int blockIndex;
}
