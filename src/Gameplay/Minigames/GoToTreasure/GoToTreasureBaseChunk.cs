/*
 * Holds a chunk's serialized length, read when the repeating ground is laid out.
 */
using UnityEngine;

namespace Gameplay.Minigames.GoToTreasure {
	public class GoToTreasureBaseChunk : MonoBehaviour {
		[SerializeField] private float _lenght;

		public float Lenght { get => _lenght; }
	}

}
