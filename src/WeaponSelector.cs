/// <summary>
/// Marks a menu icon with the weapon it represents and whether the player owns it;
/// TouchPadMenuAssemble fills both and reads them on click.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Game/Level/Assemble/Weapon Selector")]
public class WeaponSelector : UnityEngine.MonoBehaviour {
    public WeaponCommon weapon;

    public bool isPossessed;

    bool isSelected;

    public WeaponSelector() {
            isPossessed = true;
        }

    /// <summary>
    /// Sets isSelected only once; later calls return early and change nothing.
    /// </summary>
    public virtual void WeaponSelected() {
            if (isSelected) {
                return;
            }

            isSelected = true;
        }

    public virtual void Main() {
        }
}
