/*
 * Lets the user drag the two endpoints or the body of an on-screen scale bar over a facsimile
 * background, then opens a numeric input for the bar's length. OnPress prepares a drag, showing
 * the magnifier for endpoints, and on release hides drag helpers and opens the input panel through
 * SetLength. OnDrag moves the pressed object. Endpoint drags go through RefreshBGAngle, which
 * snaps the bar, keeps a minimum length, recentres and rotates it, and resizes the background.
 * Press must come before drag, since it sets target, referencePlane and the beginDrag flag that
 * OnDrag reads. SetPosWithInput and ChangePos shift both endpoints and the house anchor together
 * along x.
 */
using UnityEngine;
using System;
using System.Linq;

public class BilichiDrag : MonoBehaviour 

{
    /// <summary>
    /// Set to this object's own transform on each press; OnDrag moves it.
    /// </summary>
    private UnityEngine.Transform target;
    /// <summary>
    /// Camera-facing plane built on press through the hit point. OnDrag only acts when the current
    /// touch ray hits it.
    /// </summary>
    private Plane referencePlane;
    private bool isPressed = false;
    public GameObject CurrentLength;
    /// <summary>
    /// False after each release. The first OnDrag after a press only records the start point and
    /// sets this, so nothing moves on that first event.
    /// </summary>
    private bool beginDrag = false;
    private Vector2 n_pos;

    private void OnMouseUp()
    {
    }

    void OnPress(bool pressed)
    {   
		// While the MobileFasGuid object of the top button panel is active, presses are ignored
		// completely, including the isPressed update and the release handling.
		if(MobileUIManager.GetWindow<MobileTipPanel>()!= null&& MobileUIManager.GetWindow<MobileTopBtnPanel>().MobileFasGuid!= null&& MobileUIManager.GetWindow<MobileTopBtnPanel>().MobileFasGuid.activeSelf)
		{
				return;
		}
        isPressed = pressed;
        // On press the length label and its two children turn black. SetLength turns them brand
        // green while the input is open and black again on confirm.
        if (pressed)
        {
            CurrentLength.GetComponent<UILabel>().color = Color.black;
            CurrentLength.transform.GetChild(0).GetComponent<UITexture>().color = Color.black;
            CurrentLength.transform.GetChild(1).GetComponent<UILabel>().color = Color.black;

            if (InputNumberPanel.Instance!=null&&InputNumberPanel.Instance.gameObject!=null&&InputNumberPanel.Instance.gameObject.activeSelf)//更改第二次改输入框直接关闭问题
            {
                InputNumberPanel.Instance.Close(false);
            }

            // Android and Unknown are both handled as the mobile path throughout this class. Only
            // there are the facsimile tip, slider hand and big-view controls used.
            if (ShareMethods.curDeviceType == MyDeviceType.Android|| ShareMethods.curDeviceType == MyDeviceType.Unknown)
            {
                MobileUIManager.GetWindow<MobileTipPanel>().FascimileTip.SetActive(false);
					if (MobileUIManager.GetWindow<MobileTipPanel>().FascimileTip.GetComponent<Animator>().enabled)
					{
						MobileUIManager.GetWindow<MobileTipPanel>().FascimileTip.GetComponent<Animator>().enabled = false;
					}
				}
            mLastPos = UICamera.lastHit.point;//按下时其实相当于移动了 鼠标点下去时的更新
            Transform tr = UICamera.currentCamera.transform;
            // The normal is the camera's back direction, so the plane faces the camera and passes
            // through the point first touched.
            referencePlane = new Plane(tr.rotation * Vector3.back, mLastPos);
            target = this.transform;
            // Name substrings choose the role: an endpoint, the length label background, or
            // anything else, which is handled as the bar body.
            if (this.name.Contains("LeftDragPoint"))
            {
					if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
					{
						MobileUIManager.GetWindow<MobileTipPanel>().SliderHandOver = true;
						MobileUIManager.GetWindow<MobileTipPanel>().FasSliderHand.SetActive(false);
					}

					// While pressed, an endpoint is drawn above the others at 15x50. Release
					// collapses it to 0x0 and drops depth back to 1.
					this.GetComponent<UISprite>().GetComponent<UIWidget>().depth = 3;
                    this.GetComponent<UISprite>().GetComponent<UIWidget>().width = 15;
                    this.GetComponent<UISprite>().GetComponent<UIWidget>().height = 50;
                    DrawRoomScript.drawRoomScript.magnifierObj.SetActive(true);
					if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
					{
						MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowCtl(true);
					}
					DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = transform.parent;
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -200);
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3(1, 1, 1);
                    DragPoingOrWall.current.SetMagnifyCamera();//放大镜位置设置
            }
            else if (this.name.Contains("RightDragPoint"))
            {
					this.GetComponent<UISprite>().GetComponent<UIWidget>().depth = 3;
					if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
					{
						MobileUIManager.GetWindow<MobileTipPanel>().SliderHandOver = true;
						MobileUIManager.GetWindow<MobileTipPanel>().FasSliderHand.SetActive(false);
					}
					this.GetComponent<UISprite>().GetComponent<UIWidget>().width = 15;
                this.GetComponent<UISprite>().GetComponent<UIWidget>().height = 50;
                DrawRoomScript.drawRoomScript.magnifierObj.SetActive(true);
					if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
					{
						MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowCtl(true);
					}
					DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = transform.parent;
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -200);
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3(1, 1, 1);

                    DragPoingOrWall.current.SetMagnifyCamera();//放大镜位置设置
            }
            else if (this.name.Contains("lenthbg"))
            {
                SetLength();
            }
            else
            {
					// Pressing the bar body only hides the slider-hand guide if it is showing.
					if(MobileUIManager.GetWindow<MobileTipPanel>()!=null&& MobileUIManager.GetWindow<MobileTipPanel>().FasSliderHand!=null&& MobileUIManager.GetWindow<MobileTipPanel>().FasSliderHand.activeSelf)
					{
						MobileUIManager.GetWindow<MobileTipPanel>().FasSliderHand.SetActive(false);
					}
            }
            // Stays true for the whole press and is cleared at release.
            DrawRoomScript.drawRoomScript.isLinmoDrag = true;

        }
        else
        {
				
				//传真长宽mark线 摁下来然后松开会隐藏
				GlobalObject.Linmo_ReferenceLineY.transform.localPosition =  new Vector3(10000, 10000, -10);
				// Ending any press, with or without a drag, hides the magnifier and moves the
				// reference line far off screen at (10000, 10000).
				DrawRoomScript.drawRoomScript.isLinmoDrag = false;
            DrawRoomScript.drawRoomScript.magnifierObj.SetActive(false);

			if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
			{
				MobileUIManager.GetWindow<MobileTipPanel>().FascimileTip.SetActive(true);
				setFascimileTip();
			}
			// The sprite is collapsed to zero size on release; only an endpoint press restores it
			// to 15x50.
			if (this.GetComponent<UISprite>() != null)
            {
                this.GetComponent<UISprite>().GetComponent<UIWidget>().width = 0;
                this.GetComponent<UISprite>().GetComponent<UIWidget>().height = 0;
            }
				if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
				{
					MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowCtl(false);
					// The hand guide only appears for objects whose name contains Bilichi, and
					// only until an endpoint press has set SliderHandOver. It is placed at the
					// right endpoint's screen position.
					if(this.name.Contains("Bilichi")&& !MobileUIManager.GetWindow<MobileTipPanel>().SliderHandOver)
                {
						MobileUIManager.GetWindow<MobileTipPanel>().FasSliderHand.transform.parent.position = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.rightDragPointObj.transform.position);
						MobileUIManager.GetWindow<MobileTipPanel>().FasSliderHand.SetActive(true);
						//引导作用埋点统计
						ShareMethods.callUMEventByData("DesignType_Facsimile_DragScale");
					}
				}
				// Releasing an endpoint restores its depth and opens the length input, so every
				// endpoint drag ends with a prompt for the real length.
				if (this.name.Contains("LeftDragPoint") || this.name.Contains("RightDragPoint"))
            {
                this.GetComponent<UISprite>().GetComponent<UIWidget>().depth = 1;
                SetLength();
            }
            beginDrag = false;
        }
    }

    void setFascimileTip()
    {//传真 提示框修改
		// Both endpoints are converted to screen pixels. The tip is centred between them in x and
		// placed 150 px above the higher one.
		Vector3 Res = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.leftDragPointObj.transform.position);
		Vector3 Res2 = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.rightDragPointObj.transform.position);

		float Max = (Res.y > Res2.y) ? (Res.y) : (Res2.y);
		float tX = (Res2.x+Res.x) / 2;
		if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
		{
			Transform TracAngle = MobileUIManager.GetWindow<MobileTipPanel>().FascimileTip.transform.Find("angle");
			// The tip's x is clamped to 400 px from either screen edge. When clamped, the child
			// angle pointer moves to local x -600 or 600 so it still points toward the bar.
			// Example: endpoints at screen x 100 and 300 give tX 200, which is clamped to 400 with
			// the pointer at -600.
			if (tX < 400)
			{
				tX = 400;
				TracAngle.localPosition = new Vector3(-600, -99, 0);
			}
				else if (tX > Screen.width - 400)
			{
				tX = Screen.width - 400;
				TracAngle.localPosition = new Vector3(600, -99, 0);
			}
			else
			{
				TracAngle.localPosition = new Vector3(0, -99, 0);
			}

			MobileUIManager.GetWindow<MobileTipPanel>().FascimileTip.transform.position = new Vector3(tX, Max + 150, MobileUIManager.GetWindow<MobileTipPanel>().FascimileTip.transform.position.z); 
		} 
    }
    /// <summary>
    /// Opens the shared number input for the bar length. The label's current text is the initial
    /// value unless it is empty or "0". The panel gets a confirm callback, the initial value, a
    /// per-change callback, and two numeric limits passed as given.
    /// </summary>
    void SetLength()
    {
        string CurrentMM = null;
        if (CurrentLength!=null && CurrentLength.GetComponent<UILabel>() != null)
        {
            CurrentLength.GetComponent<UILabel>().color = ShareMethods.shareMethods.BrandGreen;
            CurrentLength.transform.GetChild(0).GetComponent<UITexture>().color = ShareMethods.shareMethods.BrandGreen;
            CurrentLength.transform.GetChild(1).GetComponent<UILabel>().color = ShareMethods.shareMethods.BrandGreen;
            if (!string.IsNullOrEmpty(CurrentLength.GetComponent<UILabel>().text) && CurrentLength.GetComponent<UILabel>().text != "0")
            {
                CurrentMM = CurrentLength.GetComponent<UILabel>().text;
            }
        }
        // Confirm callback: the label and its children go back to black. The entered string n is
        // then used in a way that depends on the device type.
        InputNumberPanel.Instance.Open((string n) =>
        {
            CurrentLength.GetComponent<UILabel>().color = Color.black;
            CurrentLength.transform.GetChild(0).GetComponent<UITexture>().color = Color.black;
            CurrentLength.transform.GetChild(1).GetComponent<UILabel>().color = Color.black;
            // On iPad and Windows the value is applied right away through
            // facsimileChooseProportion and the label is cleared.
            if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                CurrentLength.GetComponent<UILabel>().text = null;
                DrawRoomScript.drawRoomScript.facsimileChooseProportion(n, 0);
            }
			// On Android and Unknown the value is not applied here. The label keeps the typed text
			// and the facsimile panel's confirm button is shown if it was hidden.
			if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
            {
					//引导作用埋点统计
					ShareMethods.callUMEventByData("DesignType_Facsimile_InputNum");
					if (!MobileUIManager.GetWindow<MobileFacsimilePanel>().ConfirmBtn.gameObject.activeSelf)
                {
							MobileUIManager.GetWindow<MobileFacsimilePanel>().ConfirmBtn.gameObject.SetActive(true);
					}
            }
        },CurrentMM, n=>{
            // Runs on each edit: the label mirrors the typed text, and facText shows only while
            // the text is exactly "0".
            InputNumberPanel.Instance.facText.SetActive(n == "0");
            CurrentLength.GetComponent<UILabel>().text = n;
        }, 100000, 100
        );
    }
    /// <summary>
    /// Shifts everything left along x until the right endpoint lines up with locateAnc.x. If the
    /// right endpoint is not past it, the left endpoint is checked instead. Example: right x 5 and
    /// anchor x 3 give a shift of 2, so right ends at 3. If neither endpoint is right of the
    /// anchor, nothing moves.
    /// </summary>
    public void SetPosWithInput(Vector2 locateAnc)
    {
        if (GlobalObject.rightDragPointObj.transform.position.x > locateAnc.x)
        {
            ChangePos(GlobalObject.rightDragPointObj.transform.position.x - locateAnc.x);
        }
        else if (GlobalObject.leftDragPointObj.transform.position.x > locateAnc.x)
        {
            ChangePos(GlobalObject.leftDragPointObj.transform.position.x - locateAnc.x);
        }
    }
    /// <summary>
    /// Subtracts value in world x from both endpoints and the house anchor, so they keep their
    /// relative layout. It then moves the tip and refreshes the bar with the def type, which skips
    /// snapping and reference-line placement.
    /// </summary>
    private void ChangePos(float value)
    {
        Vector3 v3 = new Vector3(value, 0, 0);
        GlobalObject.leftDragPointObj.transform.position = GlobalObject.leftDragPointObj.transform.position - v3;
        GlobalObject.rightDragPointObj.transform.position = GlobalObject.rightDragPointObj.transform.position - v3;
        setFascimileTip();//传真 提示框修改
        GlobalObject.houseAnchor.transform.position = GlobalObject.houseAnchor.transform.position - v3;
        RefreshBGAngle(bilichiDragType.def);
    }
    /// <summary>
    /// Runs after every endpoint move. In order, it snaps near-axis angles for the dragged end,
    /// places the reference line, pushes the dragged end out to a minimum length, recentres and
    /// rotates the bar and endpoints, and resizes the background.
    /// </summary>
    private void RefreshBGAngle(bilichiDragType dragType)
    {
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(GlobalObject.leftDragPointObj.transform.localPosition, GlobalObject.rightDragPointObj.transform.localPosition) + 180;
        // The angle from anglefromLine is offset by 180. Within 5 degrees of horizontal, the
        // dragged end takes the other end's y. Otherwise, within 5 degrees of a multiple of 90,
        // which then means vertical, it takes the other end's x. With def, neither end is snapped.
        if ((angle % 360 >= 0 && angle % 360 <= 5) || (angle % 360 >= 355 || (angle % 360 >= 175 && angle % 360 <= 185)))
        {
            if (dragType == bilichiDragType.dragLeft)
                GlobalObject.leftDragPointObj.transform.position = new Vector3(GlobalObject.leftDragPointObj.transform.position.x, GlobalObject.rightDragPointObj.transform.position.y, GlobalObject.leftDragPointObj.transform.position.z);
            else if (dragType == bilichiDragType.dragRight)
                GlobalObject.rightDragPointObj.transform.position = new Vector3(GlobalObject.rightDragPointObj.transform.position.x, GlobalObject.leftDragPointObj.transform.position.y, GlobalObject.rightDragPointObj.transform.position.z);
        }
        else if (angle % 90 >= 85 || angle % 90 <= 5)
        {
            if (dragType == bilichiDragType.dragLeft)
                GlobalObject.leftDragPointObj.transform.position = new Vector3(GlobalObject.rightDragPointObj.transform.position.x, GlobalObject.leftDragPointObj.transform.position.y, GlobalObject.leftDragPointObj.transform.position.z);
            else if (dragType == bilichiDragType.dragRight)
                GlobalObject.rightDragPointObj.transform.position = new Vector3(GlobalObject.leftDragPointObj.transform.position.x, GlobalObject.rightDragPointObj.transform.position.y, GlobalObject.rightDragPointObj.transform.position.z);
        }
        //设置mark线位置(lenthbg)
        if (dragType == bilichiDragType.dragLeft)
        {
            GlobalObject.Linmo_ReferenceLineY.transform.position = GlobalObject.leftDragPointObj.transform.position;
            GlobalObject.Linmo_ReferenceLineY.transform.rotation = GlobalObject.leftDragPointObj.transform.rotation;
        }
        else if (dragType == bilichiDragType.dragRight)
        {
            GlobalObject.Linmo_ReferenceLineY.transform.position = GlobalObject.rightDragPointObj.transform.position;
            GlobalObject.Linmo_ReferenceLineY.transform.rotation = GlobalObject.rightDragPointObj.transform.rotation;
        }
        //控制长度
        float dis = Vector3.Distance(GlobalObject.rightDragPointObj.transform.localPosition, GlobalObject.leftDragPointObj.transform.localPosition);
        // Minimum length: when local distance is 20 or less, the dragged end moves away from the
        // other end. A negative MoveTowards step moves away from the target. Example: distance 15
        // gives a step of -6, so the end moves 6 away and the distance becomes 21.
        if (dis <= 20)
        {
            if (dragType == bilichiDragType.dragLeft)
            {
                var newPos1 = Vector3.MoveTowards(GlobalObject.leftDragPointObj.transform.localPosition, GlobalObject.rightDragPointObj.transform.localPosition, dis - 21);
                GlobalObject.leftDragPointObj.transform.localPosition = new Vector3(newPos1.x, newPos1.y, GlobalObject.leftDragPointObj.transform.localPosition.z);

            }
            else if (dragType == bilichiDragType.dragRight)
            {
                var newPos2 = Vector3.MoveTowards(GlobalObject.rightDragPointObj.transform.localPosition, GlobalObject.leftDragPointObj.transform.localPosition, dis - 21);
                GlobalObject.rightDragPointObj.transform.localPosition = new Vector3(newPos2.x, newPos2.y, GlobalObject.rightDragPointObj.transform.localPosition.z);
            }
        }

        // Angle and distance are recomputed because snapping and the minimum-length push may have
        // moved an endpoint. The distance here is in world space, for the world-space midpoint
        // below.
        angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(GlobalObject.leftDragPointObj.transform.localPosition, GlobalObject.rightDragPointObj.transform.localPosition) + 180;
        dis = Vector3.Distance(GlobalObject.rightDragPointObj.transform.position, GlobalObject.leftDragPointObj.transform.position);

        // Moving half the distance from left toward right gives the midpoint, where the bar is
        // placed with its own z kept.
        Vector3 res = Vector3.MoveTowards(GlobalObject.leftDragPointObj.transform.position, GlobalObject.rightDragPointObj.transform.position, dis / 2);

        GlobalObject.bilichiObj.transform.position = new Vector3(res.x, res.y, GlobalObject.bilichiObj.transform.position.z);

        GlobalObject.bilichiObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        GameObject length = ShareMethods.GetSubGameObjectBySubName(GlobalObject.bilichiObj, "length");
        if (length != null)
        {
            // The length child is counter-rotated so its text stays level while the bar rotates.
            length.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -angle));
        }
        GlobalObject.leftDragPointObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        GlobalObject.rightDragPointObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));



        // Width is set while the pivot sits on the side opposite the dragged end. After that the
        // pivot returns to Center and the background is recentred on its parent.
        if (dragType == bilichiDragType.dragLeft)
            GlobalObject.fasDragBG.GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;//按哪边拉就按那边，防止底座凸出
        else if (dragType == bilichiDragType.dragRight)
            GlobalObject.fasDragBG.GetComponent<UISprite>().pivot = UIWidget.Pivot.Left;

        // Background width is 2000 plus the local endpoint distance. Example: endpoints 300 apart
        // give width 2300.
        GlobalObject.fasDragBG.GetComponent<UISprite>().width = 2000 + (int)Vector3.Distance(GlobalObject.leftDragPointObj.transform.localPosition, GlobalObject.rightDragPointObj.transform.localPosition);
        GlobalObject.fasDragBG.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
        GlobalObject.fasDragBG.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// def is used for programmatic moves from ChangePos. dragLeft and dragRight name which
    /// endpoint the user is dragging.
    /// </summary>
    enum bilichiDragType
    {
        def,
        dragLeft,
        dragRight
    }
    Vector3 scale = Vector3.one;
    /// <summary>
    /// World point of the touch at press time. The press plane is built through it.
    /// </summary>
    Vector3 mLastPos = Vector3.zero;
    /// <summary>
    /// Last world point seen while dragging the bar body. Each event moves the body by the change
    /// since this point.
    /// </summary>
    Vector3 _tempV3 = Vector3.zero;
    void  OnDrag(UnityEngine.Vector2 delta)
	{
		// Drags are ignored while the mobile facsimile guide is active, for the length label, and
		// when more than one finger is down.
		if (MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager.GetWindow<MobileTopBtnPanel>().MobileFasGuid.activeSelf)
		{
			return;
		}
		if (this.name.Contains("lenthbg"))
        {
            return;
        }
        if (Input.touchCount > 1)
        {
            return;
        }
        Ray ray = ShareMethods.EvnorenScreenPointToRay(UICamera.currentTouch.pos, UICamera.currentCamera);
        float distance = 0f;
        // Every move below needs the touch ray to hit the plane set at press.
        if (referencePlane.Raycast(ray, out distance))
        {
            Vector3 v3 =ShareMethods.EvnorenScreenToWorldPoint(Input.mousePosition, UICamera.mainCamera);
            if (beginDrag)
            {
                Vector3 _temp = this.transform.localPosition;
                if (this.name.Contains("LeftDragPoint"))
                {
                    
                    
                    // The endpoint jumps to the pointer's world position, then its old local z is
                    // restored so its depth in the UI does not change.
                    target.position = ShareMethods.EvnorenScreenToWorldPoint(Input.mousePosition, UICamera.mainCamera);
                    
                    target.localPosition = new Vector3(target.localPosition.x, target.localPosition.y, _temp.z);
                    // The bar's local midpoint and the endpoint distance update the bar image
                    // using SetBilichiImageUV before RefreshBGAngle does its full refresh.
                    GlobalObject.bilichiObj.transform.localPosition = (this.transform.localPosition + GlobalObject.rightDragPointObj.transform.localPosition) / 2;
                    float dis = Vector3.Distance(this.transform.localPosition, GlobalObject.rightDragPointObj.transform.localPosition);
                    DrawRoomScript.drawRoomScript.SetBilichiImageUV(GlobalObject.bilichiObj, dis, 28);
                    RefreshBGAngle(bilichiDragType.dragLeft);
                }
                else if (this.name.Contains("RightDragPoint"))
                {
                    target.position = ShareMethods.EvnorenScreenToWorldPoint(Input.mousePosition, UICamera.mainCamera);
                    target.localPosition = new Vector3(target.localPosition.x, target.localPosition.y, _temp.z);
                    GlobalObject.bilichiObj.transform.localPosition = (this.transform.localPosition + GlobalObject.leftDragPointObj.transform.localPosition) / 2;
                    float dis = Vector3.Distance(this.transform.localPosition, GlobalObject.leftDragPointObj.transform.localPosition);
                    DrawRoomScript.drawRoomScript.SetBilichiImageUV(GlobalObject.bilichiObj, dis, 28);
                    RefreshBGAngle(bilichiDragType.dragRight);
                }
                else
                {
                    Vector3 nowPos = ShareMethods.EvnorenScreenToWorldPoint(Input.mousePosition, UICamera.mainCamera);
                    // The body follows the pointer by relative motion rather than jumping to it,
                    // so the point grabbed on the bar stays under the finger.
                    target.position = target.position+ (nowPos - _tempV3);
                    _tempV3 = nowPos;
                    // The body's local move is applied to both endpoints. Example: a body moved
                    // from x 10 to 14 gives offset -4, so each endpoint gains 4 in x.
                    Vector3 offset = _temp - this.transform.localPosition;
                    GlobalObject.leftDragPointObj.transform.localPosition -= offset;
                    GlobalObject.rightDragPointObj.transform.localPosition -= offset;
                }
            }
            else
            {
                // First drag event after a press: it only records the pointer's world point as the
                // start for relative body moves.
                beginDrag = true;
                     _tempV3 =ShareMethods.EvnorenScreenToWorldPoint(Input.mousePosition, UICamera.mainCamera);

            }
            if (this.name.Contains("LeftDragPoint") || this.name.Contains("RightDragPoint"))
            {
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -200);
                // The magnifier follows the dragged endpoint. Within 100 px of the left or right
                // screen edge it moves 80 units inward and its Camera child is offset 50 the other
                // way. Within 100 px of the top it moves 40 down.
                if (Input.mousePosition.x + 100 > Screen.width)
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x - 80, transform.localPosition.y, -200);
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.Find("Camera").transform.localPosition = new Vector3(50, 0, -100);
                }
                else if (Input.mousePosition.x - 100 < 0)
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x + 80, transform.localPosition.y, -200);
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.Find("Camera").transform.localPosition = new Vector3(-50, 0, -100);
                }
                else
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -200);
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.Find("Camera").transform.localPosition = new Vector3(0, 0, -100);
                }
                if (Input.mousePosition.y + 100 > Screen.height)
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition.x, transform.localPosition.y - 40, -200);
                }
                DragPoingOrWall.current.SetMagnifyCamera();//放大镜位置设置
            }
        }
    }
}
