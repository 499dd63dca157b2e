/*
 * Picks a random entry from an array, using each entry's per value as its weight.
 */
using UnityEngine;

[System.Serializable]
public struct ValuePercent
{
	public int val;
	public float per;

	public static ValuePercent ReturnRandomVP(ValuePercent[] _datas)
	{
		float sum = 0;
		for(int i = 0; i < _datas.Length; i++)
		{
			sum += _datas[i].per;
		}
		
		// Draws a number from 1 to sum + 1, then subtracts weights until one covers the rest. With
		// weights 50, 30 and 20, a draw of 60 passes 50, leaves 10 and picks the second entry. A
		// draw of 101 passes all three and falls back to the first.
		float result = Random.Range(1f, sum + 1f);

		for(int i = 0; i < _datas.Length; i++)
		{
			if(result > _datas[i].per)
			{
				result -= _datas[i].per;
			}
			else
			{
				return _datas[i];
			}
		}
		Debug.Log("[DB] RETURN RNADOM VP OVER RANGE!!");
		return _datas[0];
	}

	/// <summary>
	/// Uses the same draw but returns the position instead. For an empty array it returns 0.
	/// </summary>
	public static int ReturnRandomIndex(ValuePercent[] _datas)
	{
		float sum = 0;
		for(int i = 0; i < _datas.Length; i++)
		{
			sum += _datas[i].per;
		}
		
		float result = Random.Range(1f, sum + 1f);

		for(int i = 0; i < _datas.Length; i++)
		{
			if(result > _datas[i].per)
			{
				result -= _datas[i].per;
			}
			else
			{
				return i;
			}
		}
		Debug.Log("[DB] RETURN RNADOM VP OVER RANGE!!");
		return 0;
	}
}
