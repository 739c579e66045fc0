/*
 * Shows one chosen character object, hides the rest, and exposes the chosen People component
 * through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CareerController : MonoBehaviour
{
    public static CareerController Instance;

    public GameObject[] characterObjs;

    [HideInInspector]
    public People people;

    private void Awake()
    {
        Instance = this;
    }

    public void SelectCharacter(int index)
    {
        // An index outside the array hides every object and leaves people unchanged.
        for (int i = 0; i < characterObjs.Length; i++)
        {
            if (i == index)
            {
                characterObjs[i].SetActive(true);
                people = characterObjs[i].GetComponent<People>();
            }
            else
            {
                characterObjs[i].SetActive(false);
            }
        }
    }
}
