// The fields of the partial AutoDisable (AutoDisable.cs).
using UnityEngine;

public partial class AutoDisable : MonoBehaviour
{
	public double liveTime;
	private double leftTime;
}
