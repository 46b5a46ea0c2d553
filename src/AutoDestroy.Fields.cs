// The field of the partial AutoDestroy (AutoDestroy.cs).
using UnityEngine;

public partial class AutoDestroy : MonoBehaviour
{
	public double liveTime;
}
