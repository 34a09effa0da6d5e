using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Class that represents a tc_node object in the game.
	/// </summary>
	public class TCTransform : TBBase
	{
		


		
	}
}
