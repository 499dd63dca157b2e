/*
 * Shows Menu and hides Panel while the Toggle on this object is on, and does the reverse when it
 * is off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RenneVio.Patterns;
using I2.Loc;

public class SwitchPanels : MonoBehaviour
{
    public GameObject Menu;
    public GameObject Panel;

    void Awake()
    {
        GetComponent<Toggle>().onValueChanged.AddListener(OnToggleClick);

    }
    public void OnToggleClick(bool isActive)
    {
        Menu.SetActive(isActive);
        Panel.SetActive(!isActive);
    }
}
