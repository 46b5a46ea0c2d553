// The fields of the partial AutoDisable (003_part/src/AutoDisable.cs).
using UnityEngine;

public partial class AutoDisable : MonoBehaviour
{
	public double liveTime;
	private double leftTime;
}
