/*
 * Declares an empty component with only a parameterless constructor.
 */
using UnityEngine;

public class PlayHavenController : MonoBehaviour {


	public PlayHavenController(){}
}
