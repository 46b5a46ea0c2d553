// The fields of the partial Digit (Digit.cs).
using UnityEngine;

public partial class Digit : MonoBehaviour
{
	public GameObject[] digits;
	public int number;
}
