/*
 * Shows one hat per character from a serialized list and keeps its HatsId in prefs under a key
 * built from the character id.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseHat : MonoBehaviour
{
    [SerializeField] private HatsId _hatId;

    public HatsId HatId => _hatId;
}

public class HatsChanger : MonoBehaviour
{
    [SerializeField] private CharacterId _characterId;

    [SerializeField] private List<BaseHat> _hats;

    private BaseHat _placedHat;
    private SerializedPrefsInt _savedHatId;

    private void Awake()
    {
        // Default 0 is cast to HatsId; if no hat has that id, ChangeHat leaves every hat as placed
        // in the scene.
        _savedHatId = new SerializedPrefsInt($"Common.Hat.{_characterId}", 0);
        ChangeHat((HatsId)_savedHatId.Value);
    }

    public void ChangeHat(HatsId hatId)
    {
        // Find returns the first hat with a matching id, so with duplicate ids only the first one
        // is shown.
        var newHat = _hats.Find(a => a.HatId == hatId);

        if (newHat != null)
        {
            if (_placedHat != null)
            {
                _placedHat.gameObject.SetActive(false);
            }

            _placedHat = newHat;
            _placedHat.gameObject.SetActive(true);
            // Only a found hat is saved; an unknown id changes neither the scene nor the stored
            // value.
            _savedHatId.Value = (int)hatId;
            
            // Hides every other hat, including ones active in the scene before any hat was placed.
            _hats.FindAll(a => a.HatId != hatId).ForEach(a => a.gameObject.SetActive(false));
        }
    }
}
