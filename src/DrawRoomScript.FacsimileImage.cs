/*
 * Manages a tracing image shown under a 2D floor-plan editor, and snaps a mouse-following marker
 * to nearby points, walls and horizontal or vertical alignments. A download callback builds a quad
 * sized to the texture with SetFacsimileImageUV, assigns the texture and calls
 * ShowHideFacsimileImage. That call fades floors and recolours points while the image is visible.
 * facsimileChooseProportion turns a two-point ruler and an entered length into a scale, stores it
 * in houseLayoutSolutionDiagramDto and rescales BGanchor by its reciprocal. ExitFacsimile undoes
 * this state. For snapping, CheckPointOverlapAndHorizontalAndVertical hides the guides, then tries
 * a fused point, then a wall, then alignment with related points before all other points.
 */
using System.Collections.Generic;
using UnityEngine;





public partial class DrawRoomScript : MonoBehaviour {
    /// <summary>
    /// 几何计算类
    /// </summary>
    [HideInInspector]
    public DilitechUnityShare.MathD shareMathD;
    /// <summary>
    /// Parent object whose localScale facsimileChooseProportion sets to the reciprocal of the
    /// computed scale, so a larger scale_head shrinks it.
    /// </summary>
    public GameObject BGanchor;

    /// <summary>
    /// Guide line moved to the marker's position when it snaps to a horizontal alignment; parked at
    /// 10000 by RemoveFollowMouseGObjAndLine otherwise.
    /// </summary>
    public GameObject horizontalLine;
    /// <summary>
    /// Guide line for vertical alignment; it is placed one unit right of the marker's x when shown,
    /// and parked at 10000 when hidden.
    /// </summary>
    public GameObject verticalLine;
    
    //静态变量
    public static DrawRoomScript drawRoomScript;

    /// <summary>
    /// Marker whose localPosition the snapping code rewrites; its UISprite alpha is 0 when nothing
    /// snapped and 0.2 once a point, wall or alignment took it.
    /// </summary>
    public GameObject followMouseGObj;

    /// <summary>
    /// When set, the last point of the room being drawn joins the alignment candidates, and on
    /// Windows the draw tip follows the marker.
    /// </summary>
    [HideInInspector]
    public bool isDrawRoom;


    /// <summary>
    /// Set true in the wall-snap loop when the marker lands on a wall segment, and set back to
    /// false there if that wall has no GameObject.
    /// </summary>
    [HideInInspector]
    public bool isAdsorbsWall;
    /// <summary>
    /// The GameObject of the wall the marker last snapped to; written together with isAdsorbsWall.
    /// </summary>
    [HideInInspector]
    public GameObject adsorbsWallObj;

    
    /// <summary>
    /// Its GameObject name is used as the point GUID when building the related-point list for
    /// snapping.
    /// </summary>
    public GameObject currentChoosePoint;
    /// <summary>
    /// Cleared by facsimileChooseProportion, ExitFacsimile and the first download callback
    /// overload.
    /// </summary>
    [HideInInspector]
    public bool facsimileStart;
    /// <summary>
    /// Set true only when ShowHideFacsimileImage is called with "show"; in this class it is cleared
    /// only when facsimileChooseProportion finds no texture object or renderer.
    /// </summary>
    [HideInInspector]
    public bool facsimileState = false;		//是否显示临摹图
    /// <summary>
    /// Set true when the single-object download callback receives a null texture or object.
    /// </summary>
    [HideInInspector]
    public bool FailedLoadFas;
    /// <summary>
    /// Stored into both facsimileImagename and downLoadUrl of the diagram data when a scale is
    /// chosen; ExitFacsimile sets it to null.
    /// </summary>
    [HideInInspector]
    public string FasImageURL;

    /// <summary>
    /// Pixel width and height of the current tracing texture, or 1024 when
    /// facsimileChooseProportion finds no main texture.
    /// </summary>
    private float facsimileImgWidth = 0;
    private float facsimileImgHeight = 0;


    //获取jpg图片的宽度 高度 一般是72一点
    private int getJpgSize(string FileName, out Vector2 JpgSize, out float Wpx, out float Hpx) {
        // Returns a bit set: 1 once a 0xC0 frame header gave the pixel size in JpgSize (x width, y
        // height), and 2 once an 0xE0 segment gave the density in Wpx/Hpx. 0 means neither and 3
        // means both. Missing files and files not starting with 0xFF 0xD8 return 0 with all
        // outputs zero.
        JpgSize = new Vector2(0, 0);
        Wpx = 0;
        Hpx = 0;
        int result = 0;
        long Position;
       
        if (System.IO.File.Exists(FileName) == false) {

            return result;
        } 
        // The stream is closed by hand on every return path, so any new early return must close it
        // too.
        System.IO.FileStream jpgReader = System.IO.File.OpenRead(FileName);

        // A JPEG must begin with the start-of-image marker 0xFF 0xD8; anything else returns 0 at
        // once.
        int fileMarker1 = jpgReader.ReadByte();
        int fileMarker2 = jpgReader.ReadByte();
        if (fileMarker1 != 0xFF || fileMarker2 != 0xD8) {
            jpgReader.Close();
            return result;
        }

        Position = 0;
        // Scans byte by byte for 0xFF, reads the marker code, then jumps Position to just before
        // the next segment. It stops at end of file, on a jump past the end, or at start of scan
        // (0xDA).
        while (true) {
            fileMarker1 = jpgReader.ReadByte();
            // ReadByte returns -1 at end of stream, which ends the scan with whatever has been
            // found so far.
            if (fileMarker1 < 0) {
                jpgReader.Close();
                return result;
            }
            if (fileMarker1 == 0xFF) {
                // Repeated 0xFF bytes are fill before a marker code, so they are skipped until a
                // non-0xFF code byte appears.
                do {
                    fileMarker2 = jpgReader.ReadByte();
                } while (fileMarker2 == 0xFF);
                // Standalone markers keep this value, so the seek below leaves the stream where it
                // is.
                Position = jpgReader.Position;
                switch (fileMarker2) {
                    case 0xC0:
                        // The two big-endian length bytes include themselves. C# evaluates the sum
                        // left to right, so jpgReader.Position is taken after the high byte only.
                        // With the length at offset 100 and a length of 17, Position becomes
                        // 101+17-2=116. That is one byte before the next marker at 117, which the
                        // outer scan then finds.
                        Position = jpgReader.ReadByte() * 256;
                        Position = jpgReader.Position + Position + jpgReader.ReadByte() - 2;
                        // Skips the sample precision byte; the frame header stores height before
                        // width, each as two big-endian bytes.
                        jpgReader.ReadByte();
                        JpgSize.y = jpgReader.ReadByte() * 256;
                        JpgSize.y += jpgReader.ReadByte();
                        JpgSize.x = jpgReader.ReadByte() * 256;
                        JpgSize.x += jpgReader.ReadByte();
                        // Sets bit 1 without disturbing bit 2: 0 becomes 1 and 2 becomes 3; a
                        // repeated frame header leaves the count unchanged.
                        if (result == 1 || result >= 3)
                            break;
                        else
                            result++;
                        break;
                    // APP0 segment: after the length come a 5-byte identifier and a 2-byte
                    // version, then a units byte and big-endian X and Y densities.
                    case 0xE0:
                        Position = jpgReader.ReadByte() * 256;
                        Position = jpgReader.Position + Position + jpgReader.ReadByte() - 2;
                        jpgReader.Seek(5, System.IO.SeekOrigin.Current);
                        jpgReader.Seek(2, System.IO.SeekOrigin.Current);
                        int measure = jpgReader.ReadByte();
                        Wpx = jpgReader.ReadByte() * 256;
                        Wpx += jpgReader.ReadByte();
                        // Units value 2 means dots per centimetre in the JFIF layout, so the
                        // density is multiplied by 2.54 to give dots per inch; other units are
                        // left as read.
                        if (measure == 2)
                            Wpx = (float)(Wpx * 2.54);
                        Hpx = jpgReader.ReadByte() * 256;
                        Hpx += jpgReader.ReadByte();
                        if (measure == 2)
                            Hpx = (float)(Hpx * 2.54);
                        // Sets bit 2 in the same way: 0 becomes 2 and 1 becomes 3.
                        if (result == 2 || result >= 3)
                            break;
                        else
                            result += 2;
                        break;
                    // 0x00 (stuffed byte), 0x01 and the restart markers 0xD0–0xD7 carry no length
                    // field, so nothing is skipped for them.
                    case 0x00:
                        break;
                    case 0x01:
                        break;
                    case 0xD0:
                    case 0xD1:
                    case 0xD2:
                    case 0xD3:
                    case 0xD4:
                    case 0xD5:
                    case 0xD6:
                    case 0xD7:
                        break;

                    // Any other marker, including 0xDA, is treated as a length-prefixed segment
                    // and skipped with the same arithmetic as above.
                    default:
                        Position = jpgReader.ReadByte() * 256;
                        Position = jpgReader.Position + Position + jpgReader.ReadByte() - 2;
                        break;
                }
                // A jump target at or past the last byte means the file is cut short; whatever has
                // been found so far is returned.
                if (Position + 1 >= jpgReader.Length) {
                    jpgReader.Close();
                    return result;
                }
                jpgReader.Position = Position;
                // After start of scan only entropy-coded data follows, so the loop ends here. This
                // break is outside the switch, so it leaves the while loop.
                if (fileMarker2 == 0xDA)
                    break;
            }
        }//end of while loop

        jpgReader.Close();

        return result;

    }

    /// <summary>
    /// Computes the image scale from the ruler and the entered length, then resizes the quad, hides
    /// the ruler and rescales BGanchor. A nonzero proportionNum replaces the computed scale, which
    /// lets a stored scale be reapplied directly.
    /// </summary>
    public void facsimileChooseProportion( string scale, float proportionNum = 0 ) {
        ShareMethods.shareMethods.AddLogStrMessage( "facsimileChooseProportion start" );


        if (GlobalObject.facsimileTexture != null)
            GlobalObject.facsimileTexture.SetActive(true);
        this.facsimileStart = false;

        

        //比例分母
        float radio_mother = 1.0f;
        // A scale string that fails to parse is ignored and the divisor stays 1. A value such as
        // "3000" gives radio_mother 300.
        try {
            if (!string.IsNullOrEmpty(scale)) {
                radio_mother = shareMathD.StringToFloat(scale) / 10.0f;
            }
        } catch (System.Exception) {

        }

        //从比例尺拿比例
        Vector2 rulerLeftEnd = new Vector2(GlobalObject.leftDragPointObj.transform.localPosition.x, GlobalObject.leftDragPointObj.transform.localPosition.y);
        Vector2 rulerRightEnd = new Vector2(GlobalObject.rightDragPointObj.transform.localPosition.x, GlobalObject.rightDragPointObj.transform.localPosition.y);


        // Ruler length in local units, divided by houseAnchor's x scale and doubled. Endpoints 150
        // apart with houseAnchor scale 1 give tempLen 300; with radio_mother 300 that gives
        // scale_head 1. Endpoints at the same spot give tempLen 0 and an infinite scale_head.
        var tempLen = Vector2.Distance(rulerLeftEnd, rulerRightEnd) / GlobalObject.houseAnchor.transform.localScale.x * 2;
        var scale_head = radio_mother / tempLen;

        //重新设置帖图比例
        if (proportionNum != 0) {
            scale_head = proportionNum;
        }

        

        // Without a texture object or renderer the method stops here. The ruler stays visible,
        // nothing is saved to the diagram data, and facsimileState is cleared.
        if (GlobalObject.facsimileTexture == null || GlobalObject.facsimileTexture.GetComponent<Renderer>() == null) {
            facsimileState = false;
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage( "facsimileChooseProportion 1" );
        // Used when the material has no main texture: the stored pixel size falls back to 1024
        // square and the quad to 1024 units square, not multiplied by scale_head.
        facsimileImgWidth = 1024;
        facsimileImgHeight = 1024;
        

        float width = 1024 * 1;
        float height = 1024 * 1;
        // With a texture present the quad becomes scale_head times its pixel size; for example, a
        // 2000×1500 image at scale_head 0.5 gives a 1000×750 quad.
        if (GlobalObject.facsimileTexture != null && GlobalObject.facsimileTexture.GetComponent<Renderer>() != null
            && GlobalObject.facsimileTexture.GetComponent<Renderer>().material != null && GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture != null) {
            facsimileImgWidth = GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.width;
            facsimileImgHeight = GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.height;

            width = scale_head * GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.width;
            height = scale_head * GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.height;
        }
        // IsReal false makes the quad half transparent so the plan drawn over it stays visible.
        SetFacsimileImageUV(GlobalObject.facsimileTexture, width, height, false);
        ShareMethods.shareMethods.AddLogStrMessage( "facsimileChooseProportion 2" );

        //先隐藏测量标尺 棒
        GlobalObject.bilichiObj.SetActive(false);
        GlobalObject.leftDragPointObj.SetActive(false);             //ios 临摹比例尺
        GlobalObject.rightDragPointObj.SetActive(false);

        //清除栈

        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();

        //再缩放父物体 图片缩放成真实大小
        BGanchor.transform.localScale = new Vector3(1.0f / scale_head, 1.0f / scale_head, 1.0f / scale_head);

        // Saves the scale, URLs and rotation into the current diagram data; the download callbacks
        // read this scale back when the image is loaded again.
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale = scale_head;
        GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0.0f, 0.0f, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename = FasImageURL;
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl = FasImageURL;


        CSencesController.Instance.fnFacsimileRealScaleEnd(FasImageURL);

        // On Android the loading overlay is closed here with "0"; other platforms do not change it
        // in this method.
        if (ShareMethods.curDeviceType == MyDeviceType.Android) {
            //不透明层 关闭
            CUserInterface.fnSetLoading("0");
        }

        ShareMethods.shareMethods.AddLogStrMessage( "facsimileChooseProportion end" );
    }



    /// <summary>
    /// Removes the tracing image and resets everything tied to it. It drops the texture, resets the
    /// ruler label to "0", clears the texture and loader dictionaries and the undo history, and
    /// replaces the diagram data with a new instance.
    /// </summary>
    public void ExitFacsimile() {
        facsimileStart = false;
        if (GlobalObject.facsimileTexture.GetComponent<Renderer>() != null && GlobalObject.facsimileTexture.GetComponent<Renderer>().material != null)
            GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture = null;
        GlobalObject.facsimileTexture.SetActive(false);
        GlobalObject.bilichiObj.SetActive(false);
        if (GlobalObject.bilichiObj.transform.GetChild(0) != null && GlobalObject.bilichiObj.transform.GetChild(0).GetComponent<UILabel>() != null)
            GlobalObject.bilichiObj.transform.GetChild(0).GetComponent<UILabel>().text = "0";

        ShareMethods.shareMethods.textureAssetDic.Clear();
        ShareMethods.shareMethods.loaderObjectDic.Clear();

        GlobalObject.leftDragPointObj.SetActive(false);
        GlobalObject.rightDragPointObj.SetActive(false);
        // The number input panel is closed only if it is open, passing false.
        if (InputNumberPanel.Instance.gameObject.activeSelf) {
            InputNumberPanel.Instance.Close(false);
        }

        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();

        // A fresh diagram object replaces the old one, so the stored scale, angle and URLs from
        // this image no longer reach later calls.
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto = new HouseLayoutSolutionDiagramDto();

        this.FasImageURL = null;

    }

    /// <summary>
    /// 下载图片后回调
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="obj"></param>
    public void DownLoadFacsimileTextureCallBack( Texture2D texture , GameObject obj ) {
        // Called when the tracing texture has downloaded. It sizes the quad, caps the texture at
        // 4096 pixels per side, assigns it and shows it. On null input it marks the failure
        // instead. Both paths then switch to the 3D view and flag the download as finished.
        this.facsimileStart = false;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "DownLoadMainTextureCallBack start" );

        if (texture != null && obj != null) {
            // A stored scale below 0.0001 (including 0 from a fresh diagram) is treated as 1 and
            // written back to the diagram data.
            if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale < 0.0001f) {
                ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale = 1.0f;
            }
            float width = (float)texture.width * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            float height = (float)texture.height * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            this.facsimileImgWidth = (float)texture.width;
            this.facsimileImgHeight = (float)texture.height;
            // With a non-empty downLoadUrlV2 the quad uses pixel size times the stored scale;
            // otherwise it uses the raw pixel size.
            if (!string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrlV2))           //老数据 
            {
                SetFacsimileImageUV( obj, width, height, false );
            }
            else {
                SetFacsimileImageUV( obj, this.facsimileImgWidth, this.facsimileImgHeight, false );
            }

            //限制帖图为更高的分辨率
            var facsimileImageResolution = 4096;
            if (this.facsimileImgWidth > facsimileImageResolution || this.facsimileImgHeight > facsimileImageResolution)
            {
                if (this.facsimileImgWidth > this.facsimileImgHeight) {
                    texture = ShareMethods.shareMethods.ScaleTexture( texture, facsimileImageResolution, ( int ) ( this.facsimileImgHeight * facsimileImageResolution / this.facsimileImgWidth ) );
                }
                else {
                    texture = ShareMethods.shareMethods.ScaleTexture( texture, ( int ) ( this.facsimileImgWidth * facsimileImageResolution / this.facsimileImgHeight ), facsimileImageResolution );
                }
            }


            obj.GetComponent<Renderer>().material.mainTexture = texture;
            ShowHideFacsimileImage( "show" );

        }
        else {
            // On failure the image object is hidden and a toast is shown; the appended True/False
            // reports whether the texture itself was non-null.
            this.FailedLoadFas = true;
            GlobalObject.facsimileTexture.SetActive( false );
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS( "临摹底图加载失败" + ( texture != null ).ToString() );
        }

        // Runs whether or not the load succeeded, so waiting code learns the download finished.
        CUserInterface.userInterface.fnGoto3DIsFacimile();
        DownloadManage.downloadManage.FasDownloadAccomplish = true;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "DownLoadMainTextureCallBack end" );
    }

    /// <summary>
    /// Variant that sizes the quad by the stored scale with IsReal true, giving an opaque white
    /// material. It does not reset facsimileStart, cap the texture size, handle a failed load or
    /// signal download completion.
    /// </summary>
    public void DownLoadFacsimileTextureCallBack( Texture2D texture , GameObject obj ,Products prodto , string downloadURL) {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "DownLoadMainTextureCallBack start" );

        if (texture != null && obj != null) {
            if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale < 0.0001f) {
                ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale = 1.0f;
            }
            float width = (float)texture.width * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            float height = (float)texture.height * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            this.facsimileImgWidth = (float)texture.width;
            this.facsimileImgHeight = (float)texture.height;
            SetFacsimileImageUV( obj, width, height, true );
            obj.GetComponent<Renderer>().material.mainTexture = texture;
            ShowHideFacsimileImage( "show" );
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "DownLoadMainTextureCallBack end" );

    }

    /// <summary>
    /// Builds a quad of the given size for the ruler image, adding a MeshFilter and MeshRenderer if
    /// missing. It sets a transparent material with bilichiTexture, fits a BoxCollider and widens a
    /// child texture to match.
    /// </summary>
    public void SetBilichiImageUV( GameObject obj, float width, float height ) {

        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4];
        int[] triangles = new int[6];

        vertices[0] = new Vector3( -width / 2f, height / 2f, 0.0f );
        vertices[1] = new Vector3( width / 2f, height / 2f, 0.0f );
        vertices[2] = new Vector3( width / 2f, -height / 2f, 0.0f );
        vertices[3] = new Vector3( -width / 2f, -height / 2f, 0.0f );

        MeshFilter meshFilter = null;
        if (obj.GetComponent<MeshFilter>() == null) {
            meshFilter = obj.AddComponent<MeshFilter>();
        }
        else {
            meshFilter = obj.GetComponent<MeshFilter>();
        }

        if (obj.GetComponent<MeshRenderer>() == null)
            obj.AddComponent<MeshRenderer>();

        // Two triangles 0-1-2 and 2-3-0 over the corners top-left, top-right, bottom-right,
        // bottom-left; this winding is clockwise when viewed looking along +z.
        triangles = new int[] { 0,1,2,2,3,0};

        Renderer meshRenderer = obj.GetComponent<Renderer>();
        meshRenderer.material.shader = Shader.Find( "Transparent/Diffuse" );

        meshRenderer.material.color = Color.white;
        meshRenderer.material.mainTextureScale = new Vector2( 2.0f, 1.0f );
        meshRenderer.material.mainTexture = GlobalObject.bilichiTexture;
        float uvX = 0;
        float uvY = 0;
        uv[3] = new Vector2( 0.0f + uvX, 0.0f + uvY );
        // The u range grows with quad width, so the ruler texture tiles rather than stretches: a
        // 512-wide quad over a 128-pixel texture runs u from 0 to 4, and mainTextureScale (2,1)
        // doubles that.
        uv[2] = new Vector2( width / meshRenderer.material.mainTexture.width + uvX, 0.0f + uvY );
        uv[1] = new Vector2( width / meshRenderer.material.mainTexture.width + uvX, 1.0f + uvY );
        uv[0] = new Vector2( 0.0f + uvX, 1.0f + uvY );

        meshFilter.mesh = ShareMethods.DrawMesh( vertices, uv, triangles );

        // The collider goes on GlobalObject.bilichiObj, not on obj, and is width by 100 whatever
        // height was passed.
        if (GlobalObject.bilichiObj.GetComponent<BoxCollider>() == null) {
            BoxCollider boxCollider = GlobalObject.bilichiObj.AddComponent<BoxCollider>();
            boxCollider.size = new Vector3( width, 100.0f );
        }
        else {
            GlobalObject.bilichiObj.GetComponent<BoxCollider>().size = new Vector3( width, 100.0f );
        }


        // The cast truncates width before doubling: 100.7 becomes 100 and then 200. Child index 1
        // must exist and carry a UITexture.
        obj.transform.GetChild( 1 ).GetComponent<UITexture>().width = ( int ) width * 2;


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "DownLoadMainTextureCallBack end" );
    }

    //设置底图 宽和高
    public void SetFacsimileImageUV( GameObject obj, float width, float height, bool IsReal ) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "SetFacsimileImageUV start" );

        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4];
        int[] triangles = new int[6];

        vertices[0] = new Vector3( -width / 2f, height / 2f, 0.0f );
        vertices[1] = new Vector3( width / 2f, height / 2f, 0.0f );
        vertices[2] = new Vector3( width / 2f, -height / 2f, 0.0f );
        vertices[3] = new Vector3( -width / 2f, -height / 2f, 0.0f );


        uv[3] = new Vector2( 0.0f, 0.0f );
        uv[2] = new Vector2( 1.0f, 0.0f );
        uv[1] = new Vector2( 1.0f, 1.0f );
        uv[0] = new Vector2( 0.0f, 1.0f );

        MeshFilter meshFilter = obj.GetComponent<MeshFilter>();

        triangles = new int[] { 0,1,2,2,3,0};

        meshFilter.mesh = ShareMethods.DrawMesh( vertices, uv, triangles );


        obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2( 1.0f, 1.0f );
        if (IsReal) {
            obj.GetComponent<Renderer>().material.shader = Shader.Find( "Diffuse" );
            obj.GetComponent<Renderer>().material.color = Color.white;
        }
        else {
            obj.GetComponent<Renderer>().material.shader = Shader.Find( "Transparent/Diffuse" );
            obj.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,0.5f);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "SetFacsimileImageUV end" );
    }

    //修改名字
    public void ChangeNameAndAddress( string name_address ) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "ChangeNameAndAddress " );

        // Only the first two pieces are used: "A_B_C" gives name "A" and address "B". Input
        // without '_' has no second piece, so reading strs[1] throws IndexOutOfRangeException.
        string[] strs = name_address.Split( new char[] { '_' } );
        ShareMethods.currentProgramData.name = strs[0];
        ShareMethods.currentProgramData.HouseLayoutSolutionAddress = strs[1];


    }

    /// <summary>
    /// 显示/隐藏临摹图片
    /// </summary>
    /// <param name="state"></param>
    public void ShowHideFacsimileImage(string state) {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "ShowHideFacsimileImage start " );
        // Nothing changes while the diagram data has no download URL.
        if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl == null) {
            return;
        }

        // Only the exact strings "show" and "hide" change visibility; "hide" leaves facsimileState
        // as it was.
        if (state == "show") {
            facsimileState = true;
            GlobalObject.facsimileTexture.SetActive( true );
        }
        else if (state == "hide") {
            GlobalObject.facsimileTexture.SetActive( false );
        }


        // On phones the floor and point updates below are skipped unless the top button panel is
        // in its Normal open type.
        if (ShareMethods.curDeviceType == MyDeviceType.IPhone || ShareMethods.curDeviceType == MyDeviceType.Android) {
            if (MobileUIManager.GetWindow<MobileTopBtnPanel>().CurrentOpenType != OpenType.Normal) {
                return;
            }
        }

        //所有地面
        foreach (var room in ShareMethods.currentProgramData.RoomList) {
            if (room != null && room.DeleteStatus != 1) {
                GameObject floorGObj = ShareMethods.GetFloorGObj(room.gUID);
                if (floorGObj != null && floorGObj.GetComponent<Renderer>() != null && floorGObj.GetComponent<Renderer>().material != null) {
                    if (state == "show") {
                        floorGObj.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                        floorGObj.GetComponent<Renderer>().material.SetFloat("_Alpha", 0.39215687f);
                    }
                    else if(state == "hide") {
                        floorGObj.GetComponent<Renderer>().material.SetFloat("_Alpha", 1.0f);
                        floorGObj.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");

                    }

                }

            }
        }

        //墙体 拐角图片设置颜色
        if (ShareMethods.curDeviceType != MyDeviceType.IPhone && ShareMethods.curDeviceType != MyDeviceType.Android) {
            SetWallOrPointColor( state );
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "ShowHideFacsimileImage end " );
    }

    //显示，隐藏临摹改变墙点颜色
    public void SetWallOrPointColor( string state ) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "SetWallOrPointColor start " );
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "SetWallOrPointColor 1 " );

        // Points for which CheckPointRelationWallIsGreaterOne is true always get "Oval", whatever
        // the state. Other points turn "red" on show and "Oval" on hide; any other state string
        // leaves them unchanged.
        foreach (var point in ShareMethods.currentProgramData.PointList) {
            if (point != null && point.DeleteStatus != 1) {
                GameObject pointGObj = ShareMethods.GetPointGObj(point);
                if (pointGObj != null) {
                    if (ShareMethods.CheckPointRelationWallIsGreaterOne(point)) {
                        pointGObj.GetComponent<UISprite>().spriteName = "Oval";
                    }
                    else if (state == "show") {
                        pointGObj.GetComponent<UISprite>().spriteName = "red";
                    }
                    else if (state == "hide") {
                        pointGObj.GetComponent<UISprite>().spriteName = "Oval";
                    }
                }
            }
        }




        ShareMethods.shareMethods.AddDiagnosisLogStrMessage( "SetWallOrPointColor end " );
    }


    #region 跟随鼠标的图片事件
    /// <summary>
    /// 所有相连点
    /// </summary>
    private List<RoomPointDto> _CheckPointOverlapRelationPoints = new List<RoomPointDto>();
    /// <summary>
    /// 影响机率太大的点
    /// </summary>
    private List<RoomPointDto> _CheckPointOverlapOtherPoints = new List<RoomPointDto>();

    public void setCurCheckPointOverlapRelationPoints()
    {
        // Rebuilds the list from scratch. It holds the chosen point plus every point returned by
        // GetAllRelationPointGUIDs, with no duplicates. It stays empty when no point is chosen or
        // its GUID is not found.
        _CheckPointOverlapRelationPoints.Clear();
        if (currentChoosePoint != null)
        {
            RoomPointDto curPoint = ShareMethods.GetPointDataByGUID(currentChoosePoint.name);
            if (curPoint != null)
            {
                if (!_CheckPointOverlapRelationPoints.Contains(curPoint))
                {
                    _CheckPointOverlapRelationPoints.Add(curPoint);
                }
                var relationPonitIDs = curPoint.GetAllRelationPointGUIDs();
                foreach (var _pID in relationPonitIDs)
                {
                    var _p = ShareMethods.GetPointDataByGUID(_pID);
                    if (_p != null && !_CheckPointOverlapRelationPoints.Contains(_p))
                    {
                        _CheckPointOverlapRelationPoints.Add(_p);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Snaps followMouseGObj in a fixed order: the marker state is reset, a fused point is tried,
    /// then the first wall segment within overlapDifference. While dragging or while the alert line
    /// shows, it then aligns with related points, and only for axes still unsnapped, with all other
    /// points. Later steps start from the position left by earlier ones.
    /// </summary>
    private void CheckPointOverlapAndHorizontalAndVertical()
    {
        // Hiding the marker and parking both guide lines first means only snaps found in this call
        // are shown.
        RemoveFollowMouseGObjAndLine();
        if (DORBERIX.FromPointToDo.TestFusePoint(followMouseGObj.transform.localPosition))
        {
            followMouseGObj.transform.localPosition = DORBERIX.FromPointToDo.AdsorbPoint;
        }
        //判断是否在线上
        foreach (var wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall != null && wall.DeleteStatus != 1)
            {
                RoomPointDto startPoint = null;
                RoomPointDto endPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(wall, out startPoint, out endPoint);
                if (startPoint != null && endPoint != null)
                {

                    Vector2 p1 = new Vector2((float)startPoint.x, (float)startPoint.y);
                    Vector2 p2 = new Vector2((float)endPoint.x, (float)endPoint.y);
                    Vector2 outPoint = new Vector2(0.0f, 0.0f);
                    bool isAdsorbsSegment = false;
                    shareMathD.GetPointIsAdsorbsSegment(p1, p2, new Vector2(this.followMouseGObj.transform.localPosition.x, this.followMouseGObj.transform.localPosition.y), (float)PlatformDefaultValue.overlapDifference, out outPoint, out isAdsorbsSegment);

                    if (isAdsorbsSegment)
                    {
                        isAdsorbsWall = true;
                        adsorbsWallObj = ShareMethods.GetWallGObj(wall);
                        if (adsorbsWallObj == null)
                        {
                            isAdsorbsWall = false;
                        }

                        followMouseGObj.transform.localPosition = new Vector3(outPoint.x, outPoint.y, followMouseGObj.transform.localPosition.z);
                        followMouseGObj.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
                        break;

                    }
                }
            }
        }

        // Alignment snapping only runs while a wall or point is being dragged or the draw alert
        // line is active.
        if (ShareMethods.isDragWallandPoint ||( DrawHouseImage.current.DrawRoomAlertLine != null && DrawHouseImage.current.DrawRoomAlertLine.activeSelf))
        {
            // The other-points list is emptied each call and refilled below, so it never carries
            // points from an earlier frame.
            _CheckPointOverlapOtherPoints.Clear();
            setCurCheckPointOverlapRelationPoints();
            //判断是否是自由绘制
            if (isDrawRoom)
            {
                if (DORBERIX.DrawRoom.lastPoint != null)
                {
                    var _po = ShareMethods.GetPointDataByGUID(DORBERIX.DrawRoom.lastPoint.GUID);
                    if (_po != null && !_CheckPointOverlapRelationPoints.Contains(_po))
                    {
                        _CheckPointOverlapRelationPoints.Add(_po);
                    }
                }
            }

            bool horizontalChanged = false;
            bool verticalChanged = false;
            RoomPointDto _hp = null, _vp = null;
            // First pass over related points, with neither axis locked yet.
            myCheckPointOverlapPoints(_CheckPointOverlapRelationPoints, new Vector2(this.followMouseGObj.transform.localPosition.x, this.followMouseGObj.transform.localPosition.y), false, false, out horizontalChanged, out verticalChanged, out _hp, out _vp);
            // A horizontal match copies that point's y; a vertical match copies its x. Both can
            // apply, so the marker can lock to a corner formed by two different points.
            if (_hp != null&& horizontalChanged)
            {
                followMouseGObj.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, (float)_hp.y, followMouseGObj.transform.localPosition.z);
                horizontalLine.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y, -15);
                followMouseGObj.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.2f);


            }
            if(_vp!=null&&verticalChanged){
                followMouseGObj.transform.localPosition = new Vector3((float)_vp.x, followMouseGObj.transform.localPosition.y, followMouseGObj.transform.localPosition.z);
                verticalLine.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x + 1.0f, followMouseGObj.transform.localPosition.y, -15);
                followMouseGObj.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
            }
            
            //如果需要断定相连的水平和垂直的点水平或垂直了。就重新计算水平和垂直
            if(!horizontalChanged||!verticalChanged){
                foreach (var room in ShareMethods.currentProgramData.PointList)
                {
                    if (room != null && room.DeleteStatus != 1)
                    {
                        if (!_CheckPointOverlapRelationPoints.Contains(room)&&!_CheckPointOverlapOtherPoints.Contains(room))
                        {
                            _CheckPointOverlapOtherPoints.Add(room);
                        }
                    }
                }
                bool horizontalChanged1 = false;
                bool verticalChanged1 = false;
                RoomPointDto _hp1 = null, _vp1 = null;
                myCheckPointOverlapPoints(_CheckPointOverlapOtherPoints, new Vector2(this.followMouseGObj.transform.localPosition.x, this.followMouseGObj.transform.localPosition.y), horizontalChanged, verticalChanged, out horizontalChanged1, out verticalChanged1, out _hp1, out _vp1);
                if (_hp1 != null && horizontalChanged1)
                {
                    followMouseGObj.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, (float)_hp1.y, followMouseGObj.transform.localPosition.z);
                    horizontalLine.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y, -15);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.2f);


                }
                if (_vp1 != null && verticalChanged1)
                {
                    followMouseGObj.transform.localPosition = new Vector3((float)_vp1.x, followMouseGObj.transform.localPosition.y, followMouseGObj.transform.localPosition.z);
                    verticalLine.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x + 1.0f, followMouseGObj.transform.localPosition.y, -15);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
                }
            }
			}
        // The tip follows the marker's final snapped position.
        if (DrawHouseImage.current.showDrawTip ||( ShareMethods.curDeviceType == MyDeviceType.Windows &&  drawRoomScript.isDrawRoom)) {
            DrawHouseImage.current.ShowDrawTipByPoint(true, new Vector2(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y));
        }

    }

    /// <summary>
    /// For each candidate not in rightAnglePoints, it picks the nearest point by straight-line
    /// distance that is horizontally or vertically aligned with the mouse. The y or x gap must also
    /// be under overlapDifference. An axis whose cur flag is true is never searched. The -1
    /// distances mean nothing has been chosen yet.
    /// </summary>
    private void myCheckPointOverlapPoints(List<RoomPointDto> points, Vector2 _mouseV2, bool curHChanged, bool curVChanged, out bool outHChanged, out bool outVChanged, out RoomPointDto _hPoint, out RoomPointDto _vPoint)
    {
        outHChanged = false;
        outVChanged = false;
        _hPoint = null;
        _vPoint = null;
        if (points.Count > 0)
        {
            // Phones use a looser alignment tolerance of 3 instead of 1.
            var lineUpTolerance = 1;
            if (ShareMethods.curDeviceType == MyDeviceType.IPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                lineUpTolerance = 3;
            }

            float _iHVPointDistanceF = -1;
            float _iVHPointDistanceF = -1;
            foreach (RoomPointDto pDto in points)
            {
				if (rightAnglePoints == null || !rightAnglePoints.Contains (pDto)) {
					bool h, v;
					var _iCurrentPointDistanceF=Vector2.Distance(_mouseV2, pDto.MyV2());
					shareMathD.CheckPointHorizontalAndVertical(pDto.MyV2(), _mouseV2, out h, out v,lineUpTolerance);
					if (h && !curHChanged) {
						// Keeps the closer candidate: two horizontally aligned points at distances
						// 40 and then 25 leave the second one chosen.
						if (_iHVPointDistanceF<=-1|| _iHVPointDistanceF > _iCurrentPointDistanceF) {
							if (Mathf.Abs ((float)pDto.y - _mouseV2.y) < PlatformDefaultValue.overlapDifference) {
								_iHVPointDistanceF = _iCurrentPointDistanceF;
								_hPoint = pDto;
							}
						}
                    
                	}
                	if (v && !curVChanged) {
						if (_iVHPointDistanceF <= -1|| _iVHPointDistanceF > _iCurrentPointDistanceF) {
							if (Mathf.Abs ((float)pDto.x - _mouseV2.x) < PlatformDefaultValue.overlapDifference) {
								_iVHPointDistanceF = _iCurrentPointDistanceF;
								_vPoint = pDto;
							}
						}
					}
				}
            }
         
            // Flags are true only when a point was found; an empty list returns both false with
            // null points.
            if (_hPoint != null&&!curHChanged)
            {
                outHChanged = true;
            }

            if (_vPoint != null && !curVChanged)
            {
                outVChanged = true;
            }
        }

    }



    /// <summary>
    /// Reports overlap when shareMathD.DistanceLine between the two points is below
    /// overlapDifference.
    /// </summary>
    private void CheckPointIsOverlap(Vector2 p1, Vector2 p2, out bool isOverlap)
    {
        isOverlap = false;

        if (shareMathD.DistanceLine(p1, p2) < PlatformDefaultValue.overlapDifference)
        {
            isOverlap = true;
        }

    }

    public void RemoveFollowMouseGObjAndLine()
    {
        // Alpha 0 hides the marker sprite without deactivating it; coordinates of 10000 move the
        // guide lines out of view.
        followMouseGObj.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        horizontalLine.transform.localPosition = new Vector3(10000, 10000, 10000);
        verticalLine.transform.localPosition = new Vector3(10000, 10000, 10000);

    }

    #endregion

}
