/*
 * Holds a serializable pair of integer coordinates, converting it to Unity's float Vector2 on
 * request.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	[Serializable]
	public struct IntVector2
	{
		public int x;
		public int y;

		public IntVector2(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public Vector2 ToVector2()
		{
			return new Vector2(x, y);
		}
	}
}
