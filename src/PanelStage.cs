/*
 * Drives one page of a stage-select view. It numbers its map items, picks a wall sprite by page
 * parity, and shows or hides a Spine cat whose animation depends on the page type.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class PanelStage : MonoBehaviour {

	public int typePanel;
	public GameObject _cat;
	public ItemSelectMap[] _itemMap;
	public UISprite _line;

	public UISelectMapController _controller;

	public void Refresh () {
		for(int i = 0 ; i < _itemMap.Length; i++)
		{
			// The stride is seven, so with typePanel 2, item 0 gets index 14 and item 3 gets index
			// 17.
			_itemMap[i]._indexMap = typePanel * 7 + i;
			_itemMap[i]._controller = _controller;
			_itemMap[i].Refresh();
		}
		if(typePanel % 2 == 0)
		_line.spriteName = "weiqiang1";
		else
		_line.spriteName = "weiqiang2";
	}

	public void ActiveCenter(){
		_cat.SetActive(true);
		_cat.transform.localPosition = new Vector3(253, -323, 0);
		// The pose is reset first so bones left over from an earlier animation do not carry over.
		// Types 0 and 4 play once, types 1 to 3 loop, and any other type leaves the track
		// unchanged.
		_cat.GetComponent<SkeletonAnimation>().skeleton.SetToSetupPose();
		switch(typePanel){
			case 0:
				_cat.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
				break;
			case 1:
				_cat.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation2", true);
				break;
			case 2:
				_cat.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation2", true);
				break;
			case 3:
				_cat.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation2", true);
				break;
			case 4:
				_cat.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
				break;
			default:
			break;
		}
		
	}

	public void DeactivePanel(){
		_cat.transform.localPosition = new Vector3(253, -323, 0);
		_cat.SetActive(false);
	}
}
