// The fields of the partial Digit (003_part/src/Digit.cs).
using UnityEngine;

public partial class Digit : MonoBehaviour
{
	public GameObject[] digits;
	public int number;
}
