/*
 * Grid cell size and floor flag that EditorLevel reads for placement.
 */
using System;
using UnityEngine;

[Serializable]
public class EditorObject : MonoBehaviour
{
	public float cellSize = 5;
	public float height;
	public bool floor;
}
