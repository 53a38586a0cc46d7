/*
 * Empty Unity component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    int m_test;

	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
