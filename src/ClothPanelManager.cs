/*
 * Connects the outfit panel's view to its logic. Awake caches both sibling components, Start
 * attaches the click handlers and sets up the virtual part list, and each OnEnable resets to the
 * first category and plays the intro transition. Click handlers play the click sound here and then
 * delegate to ClothPanelLogic.
 */
using FairyGUI;
using UnityEngine;

public class ClothPanelManager : MonoBehaviour {

	private ClothPanelView _View;
    private ClothPanelLogic _Logic;

    private void Awake() {
        _View = GetComponent<ClothPanelView>();
        _Logic = GetComponent<ClothPanelLogic>();
    }

    private void OnEnable() {
        // Passing false selects category 0 without the click sound, since this runs when the panel
        // is shown and not on a click.
        ReSetPanel();
        if (_View._ShowIn != null)
        {
            _View._ShowIn.Play();
        }
    }

    private void Start()
    {
        _View._ReturnBtn.onClick.Add(OnClickReturn);
        for(int i=0;i<_View._Btn.Length;i++)
        {
            // Copies the loop variable so each closure keeps its own index.
            int index=i;
             _View._Btn[i].onClick.Add(() => { OnClickDownPart(index,true); });
        }
        SetPartList();
        for(int i=0;i<_View._PartBtn.Length;i++)
        {
            int index=i;
            _View._PartBtn[i].onClick.Add(() => { OnClickPart(index); });
        }
    }

    private void SetPartList()
    {
        // The list is made virtual before its renderer and count are set, and it starts on the
        // hair catalogue, which is category 0's first sub-part.
        _View._PartList.SetVirtual();
        _View._PartList.itemRenderer = _Logic.HairItemRenderer;
        _View._PartList.numItems = ObjectsList._Instance._HairPrefab.Count;
        _View._PartList.onClickItem.Add(OnClickPartItem);

    }

    private void ReSetPanel()
    {
        OnClickDownPart(0,false);
        _View._PartList.scrollPane.SetPercY(0,false);

    }

    private void OnClickReturn()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.QuitClothPanel(_View._SelectCon);
    }

    private void OnClickDownPart(int index,bool isclick)
    {
        if (isclick)
        {
            AudioManager._Instance.OnClickSoundEffect("Click");
        }
        _Logic.OnClickDownPart(_View._SelectCon, index, _View._PartBtn, _View._PartList);
    }

    private void OnClickPart(int index)
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.OnClickPart(index, _View._PartList);
    }



    private void OnClickPartItem(EventContext eventContext)
    {
        _Logic.OnClickItem(eventContext, _View._PartList);
    }
}
