/*
 * Acts as a singleton that builds the three menu panels from UI prefabs, keeps one of them active
 * at a time and shows or hides the preview player models. Awake sets _Instance so other components
 * can reach it from their own Awake or Start. The panels exist only after Start, so the Show
 * methods depend on Start having run.
 */
using UnityEngine;
using FairyGUI;


public class MainMneuUIManager : MonoBehaviour
{

    public GameObject _MainMenuPanel;
    public GameObject _ChangeRole;
    public GameObject _ClothPanel;

    public static MainMneuUIManager _Instance;
    /// <summary>
    /// Preview models; hiding covers all of them, while showing covers only the first count.
    /// </summary>
    public GameObject[] _Player = new GameObject[3];
    public Transform[] _Pos = new Transform[2];




    private void Awake()
    {
        _Instance = this;
    }





    private void Start()
    {
        _MainMenuPanel = Instantiate(PrefableManager._Instance.LoadPrefabsUI("MainMenuPanel"));
        _MainMenuPanel.transform.SetParent(transform);

        _ChangeRole = Instantiate(PrefableManager._Instance.LoadPrefabsUI("ChangeRole"));
        _ChangeRole.transform.SetParent(transform);
        // The main menu stays active, while the role-change and outfit panels start hidden.
        _ChangeRole.SetActive(false);
        _ClothPanel = Instantiate(PrefableManager._Instance.LoadPrefabsUI("ClothPanel"));
        _ClothPanel.transform.SetParent(transform);
        _ClothPanel.SetActive(false);

        // With false the count is ignored and every model is hidden.
        ShowPlayer(false, 3, 0);
    }

    public void ShowMainMenuPanel()
    {
        _MainMenuPanel.SetActive(true);
        _ChangeRole.SetActive(false);
        _ClothPanel.SetActive(false);
        ShowPlayer(false, 3, 0);
    }

    public void ShowClothPanel()
    {
        _MainMenuPanel.SetActive(false);
        _ChangeRole.SetActive(false);
        _ClothPanel.SetActive(true);
        // The outfit panel shows one model at position 1.
        ShowPlayer(true, 1, 1);
    }

    public void ShowChangeRolePanel()
    {
        _MainMenuPanel.SetActive(false);
        _ChangeRole.SetActive(true);
        _ClothPanel.SetActive(false);
        // The three listed scene names each show one model at position 0; any other name, such as
        // "NewPlayerScene", leaves the models as they were.
        switch(GameMag._Instant._ModelSceneName)
        {
            case "OneSampleScene":
                ShowPlayer(true, 1,0);
                break;
            case "SampleScene":
                ShowPlayer(true, 1,0);
                break;
            case "OneAndOneScene":
                ShowPlayer(true, 1,0);
                break;
        }
        
    }

    /// <summary>
    /// Only the first model is moved to _Pos[posIndex], and every shown model has its rotation
    /// reset to zero; posIndex must be 0 or 1 and count at most 3.
    /// </summary>
    public void ShowPlayer(bool isShow, int count,int posIndex)
    {
        if (isShow)
        {
            for (int i = 0; i < count; i++)
            {
                if(i==0)
                {
                    _Player[i].transform.localPosition = _Pos[posIndex].localPosition;
                }
                _Player[i].transform.localEulerAngles = Vector3.zero;
                _Player[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < _Player.Length; i++)
            {
                _Player[i].SetActive(false);
            }
        }
    }

}
