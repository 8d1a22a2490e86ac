using UnityEngine;

public class AIBehaviour : MonoBehaviour {

	// Enemies killed; static so it survives scene loads.
	public static int dieint;
}
