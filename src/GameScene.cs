/*
 * Scene component whose Unity Start and Update callbacks are empty, so attaching it adds no
 * behaviour.
 */
using UnityEngine;

public sealed class GameScene : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
