/*
 * An empty component: it has only an empty Start and an empty constructor.
 */
using UnityEngine;

public class GamePropsAddTimePos : MonoBehaviour
{
	private void Start()
	{
	}

	public GamePropsAddTimePos()
	{
	}
}
