/*
 * An empty MonoBehaviour whose Awake, Start and Update hooks do nothing.
 */
using UnityEngine;

public sealed class SCR_GameGUI : MonoBehaviour 
{	
	void Awake() 
	{
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
