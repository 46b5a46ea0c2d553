// The field of the partial AutoDestroy (003_part/src/AutoDestroy.cs).
using UnityEngine;

public partial class AutoDestroy : MonoBehaviour
{
	public double liveTime;
}
