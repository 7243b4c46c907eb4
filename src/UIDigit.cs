/*
 * Shows one digit by swapping its MeshFilter mesh from the shared array: indexes 0 to 9 for
 * digits, 10 for the default; setup must run first.
 */
using UnityEngine;

public class UIDigit : MonoBehaviour
{
	private Mesh[] _digitMeshes;

	private MeshFilter _meshFilter;

	public void setup(Mesh[] digitMeshes)
	{
		_digitMeshes = digitMeshes;
		_meshFilter = GetComponent<MeshFilter>();
	}

	public void showDigit(int digit)
	{
		_meshFilter.mesh = _digitMeshes[digit];
	}

	public void showDefaultvalue()
	{
		_meshFilter.mesh = _digitMeshes[10];
	}
}
