using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZXing.QrCode.Internal;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using System.Linq;
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine.Networking;
using Newtonsoft.Json;

/// <summary>
/// Controller for shared methods object
/// </summary>
public partial class ShareMethods : MonoBehaviour
{

    /// <summary>
    /// Sets up colliders and furniture info on a loaded product model
    /// </summary>
    /// <param name="productObj"></param>
    public static void ModificationObjCollider(GameObject productObj, bool isMiniVersion = false)
    {
        // Writes the step name to the diagnosis log kept by the shared static `shareMethods`
        // instance, so that a crash can be traced to this step.
        shareMethods.AddDiagnosisLogStrMessage("ModificationObjCollider");

        if (productObj != null)
        {
            // Special handling applies only when the root is named exactly "guizaoni".
            // `productObj` is reassigned to the descendant found by the sub-name "Furniture_XNT",
            // so every later step, including the child loop below, works on that object and not on
            // the root.
            if (productObj.name == "guizaoni")
            {
                productObj=GetSubGameObjectOnAllChildrenBySubName(productObj, "Furniture_XNT");
                // The object is reset to the default model layer only in the mini version, and
                // only when it is not an XNT hit volume.
                if (!(productObj.name.Contains("XNT")) && isMiniVersion)
                {
                    Model3DLayer.setModel3DDefaultLayer(productObj);
                }


                // Non-XNT objects lose their BoxCollider. XNT objects become invisible hit shapes:
                // the renderer is hidden, a BoxCollider is ensured but disabled, and a
                // MeshCollider is ensured, which stays as the active collider.
                if (productObj.GetComponent<BoxCollider>() != null && !(productObj.name.Contains("XNT")))
                {
                    Destroy(productObj.GetComponent<BoxCollider>());
                }
                else if (productObj.name.Contains("XNT"))
                {
                    if (productObj.GetComponent<MeshRenderer>() != null)
                    {
                        productObj.GetComponent<MeshRenderer>().enabled = false;
                    }

                    if (productObj.GetComponent<BoxCollider>() == null)
                    {
                        productObj.AddComponent<BoxCollider>();
                    }
                    productObj.GetComponent<BoxCollider>().enabled = false;

                    if (productObj.GetComponent<MeshCollider>() == null)
                    {
                        productObj.AddComponent<MeshCollider>();
                    }

                    if (productObj.GetComponent<MeshCollider>() == null)
                    {
                        productObj.AddComponent<MeshCollider>();
                    }


                    // `AddComponent` and `List.Add` run without any existing-entry check, so
                    // calling this twice on the same model adds a second `FurnitureInfo3D` and a
                    // second list entry.
                    FurnitureInfo3D furnitureInfo3D = productObj.AddComponent<FurnitureInfo3D>();
                    string ProGUID = productObj.name;
                    // The product GUID is the part of the name before the first underscore. For
                    // example, "ab12_Furniture_XNT" splits into ["ab12", "Furniture", "XNT"],
                    // giving "ab12"; a name with no underscore is used whole.
                    if (productObj.name.Contains("_"))
                    {
                        ProGUID = productObj.name.Split('_')[0];
                    }
                    furnitureInfo3D.myProGUID = ProGUID;
                    // Links the info to the grandparent of the found object, so the object must
                    // sit at least two levels below another object; otherwise `transform.parent`
                    // is null here and this line throws.
                    furnitureInfo3D.furniture = productObj.transform.parent.gameObject.transform.parent.gameObject;
                    CHouse3D.FurnitureInfoList.Add(furnitureInfo3D);
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("ModificationObjCollider 1");

            // Only the direct children of the first child are visited, one level below
            // `GetChild(0)`. Deeper descendants and the other children are not processed by this
            // loop.
            if (productObj.transform.childCount > 0)
            {
                for (int jj = 0; jj < productObj.transform.GetChild(0).childCount; jj++)
                {
                    GameObject childObj = productObj.transform.GetChild(0).GetChild(jj).gameObject;
                    if (!(childObj.name.Contains("XNT")) && isMiniVersion)
                    {
                        Model3DLayer.setModel3DDefaultLayer(childObj);
                    }


                    if (childObj.GetComponent<BoxCollider>() != null && !(childObj.name.Contains("XNT")))
                    {
                        Destroy(childObj.GetComponent<BoxCollider>());
                    }
                    else if (childObj.name.Contains("XNT"))
                    {
                        if (childObj.GetComponent<MeshRenderer>() != null)
                        {
                            childObj.GetComponent<MeshRenderer>().enabled = false;
                        }

                        if (childObj.GetComponent<BoxCollider>() == null)
                        {
                            childObj.AddComponent<BoxCollider>();
                        }
                        childObj.GetComponent<BoxCollider>().enabled = false;

                        if (childObj.GetComponent<MeshCollider>() == null)
                        {
                            childObj.AddComponent<MeshCollider>();
                        }
                        // The "Furniture" tag is set only in this child branch; the guizaoni
                        // branch above does not tag its object.
                        childObj.tag = "Furniture";

                        FurnitureInfo3D furnitureInfo3D = childObj.AddComponent<FurnitureInfo3D>();
                        // The GUID comes from `productObj`'s name, not the child's, so every XNT
                        // child of one model gets the same GUID. Here `furniture` points at
                        // `productObj` itself, unlike the grandparent link used above.
                        string ProGUID = productObj.name;
                        if (productObj.name.Contains("_"))
                        {
                            ProGUID = productObj.name.Split('_')[0];
                        }
                        furnitureInfo3D.myProGUID = ProGUID;
                        furnitureInfo3D.furniture = productObj;
                        CHouse3D.FurnitureInfoList.Add(furnitureInfo3D);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Looks up a cached texture by its exact URL in `textureAssetDic`.
    /// </summary>
    public static Texture2D searchDownLoadTexture(string url)
    {
        shareMethods.AddDiagnosisLogStrMessage("searchDownLoadTexture");
        // A new 0×0 ARGB32 texture is created before the lookup, so a cache miss returns that
        // empty texture instead of null, and callers get a non-null result either way.
        Texture2D tex = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        if (shareMethods.textureAssetDic.ContainsKey(url))
        {
            tex = shareMethods.textureAssetDic[url];
        }
        return tex;
    }


	/// <summary>
	/// Returns the local path of a shader bundle
	/// </summary>
	/// <param name="path"></param>
	/// <returns></returns>
	public static string ReturnChooseShaderPath(string path)
    {
        // Only the file name of the incoming path or URL is kept; the folder is then replaced by
        // the platform's shader folder.
        shareMethods.AddDiagnosisLogStrMessage("ReturnChooseShaderPath path=" + path);
        string fileName = Path.GetFileName(path);
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            // `Replace` swaps the "Assets" part of `dataPath`. For example, "/Users/x/Proj/Assets"
            // becomes "/Users/x/Proj/AssetBundles", and "/" is then appended.
            path = Application.dataPath.Replace("Assets", "AssetBundles") + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // "C:/Proj/Assets" becomes "C:/Proj/" + "AssetBundles\\", and the next line turns
            // every forward slash into a backslash, giving "C:\\Proj\\AssetBundles\\".
            path = Application.dataPath.Replace("Assets", "") + "AssetBundles" + "\\";
            path = path.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.persistentDataPath + "/APP/Furnitures/Shader/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            path = CSencesController.strAndroidPath + "Shader" + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.persistentDataPath + "/App/Shader/";
        }

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            path = path + fileName;
        }
        else
        {
            path = "file://" + path + fileName;
        }
        shareMethods.AddDiagnosisLogStrMessage("ReturnChooseShaderPath 222 path=" + path);

        return path;
    }
	/// <summary>
	/// Used to mtetials path
	/// </summary>
	/// <param name="idStr"></param>
	/// <param name="fileName"></param>
	/// <returns></returns>
	public static string materialsPath(string idStr, string fileName)
    {
        string path = null;
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            path = Application.dataPath.Replace("Assets", "AssetBundles") + "/Materials/" + idStr + "/" + fileName;
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // For example, `idStr` "12" and file "a.mat" give
            // "C:\\Proj\\AssetBundles\\Materials\\12\\a.mat" once the slashes are converted.
            path = Application.dataPath.Replace("Assets", "") + "AssetBundles" + "\\Materials\\" + idStr + "\\" + fileName;
            path = path.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.persistentDataPath + "/APP/Others/Materials/" + idStr + "/" + fileName;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            path = CSencesController.strAndroidPath + "Others/Materials/" + idStr + "/" + fileName;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.persistentDataPath + "/App/Others/Materials/" + idStr + "/" + fileName;
        }

        shareMethods.AddDiagnosisLogStrMessage("materialsPath 22 path=" + path);
        return path;
    }

    public static string ReturnChoosePath(string path, string productID = null)
    {
        // The file name is taken from the URL before `path` is overwritten with a local folder.
        string fileName = System.IO.Path.GetFileName(path);
        // Adds a trailing slash to the product ID so it acts as a subfolder. A null ID, an empty
        // ID or the literal text "null" leaves it as is, and the file then sits directly in the
        // Furnitures folder.
        if (productID != null && productID != "" && productID.Length > 0 && productID != "null")
        {
            productID += "/";
        }

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            if (path.ToLower().Contains("productcategorystandardmodels"))
            {
                string[] modelPaths = path.Replace("http://", "").Split('/');
                // Index 1 must be the category marker and index 2 the category name. For an https
                // URL, index 1 is the empty segment after "https:", so the check fails and the
                // product folder is used instead.
                if (modelPaths.Length >= 3 && modelPaths[1].ToLower() == "productcategorystandardmodels")
                {
                    path = Application.dataPath.Replace("Assets", "AssetBundles") + "/CategoryModel/" + modelPaths[2] + "/";
                }
                else
                {
                    path = Application.dataPath.Replace("Assets", "AssetBundles") + "/" + productID;
                }
            }
            else
            {
                path = Application.dataPath.Replace("Assets", "AssetBundles") + "/" + productID;
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // The Windows editor, and the desktop players below, have no category-model case; they
            // always use the product-ID folder.
            path = Application.dataPath.Replace("Assets", "") + "AssetBundles" + "\\" + productID;
            path = path.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (path.ToLower().Contains("productcategorystandardmodels"))
            {
                string[] modelPaths = path.Replace("http://", "").Split('/');
                if (modelPaths.Length >= 3 && modelPaths[1].ToLower() == "productcategorystandardmodels")
                {
                    path = Application.persistentDataPath + "/APP/CategoryModel/" + modelPaths[2] + "/";
                }
                else
                {
                    path = Application.persistentDataPath + "/APP/Furnitures/" + productID;
                }
            }
            else
            {
                path = Application.persistentDataPath + "/APP/Furnitures/" + productID;
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (path.ToLower().Contains("productcategorystandardmodels"))
            {
                string[] modelPaths = path.Replace("http://", "").Split('/');
                if (modelPaths.Length >= 3 && modelPaths[1].ToLower() == "productcategorystandardmodels")
                {
                    path = CSencesController.strAndroidPath + "CategoryModel/" + modelPaths[2] + "/";
                }
                else
                {
                    path = CSencesController.strAndroidPath + "Furnitures/" + productID;
                }
            }
            else
            {
                path = CSencesController.strAndroidPath + "Furnitures/" + productID;
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.persistentDataPath + "/App/Furnitures/" + productID;
        }

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            path = path + fileName;
        }
        else
        {
            path = "file://" + path + fileName;
        }

        return path;
    }


    public static string ReturnPanoramaChoosePath(string path, string FangAnID)
    {
        string fileName = System.IO.Path.GetFileName(path);
        // A scheme ID of "0" puts the file directly in the panorama root folder; any other ID adds
        // a subfolder named after that ID.
        if (FangAnID == "0")
        {
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                path = Application.dataPath.Replace("Assets", "AssetBundles") + "/";
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                path = Application.dataPath.Replace("Assets", "") + "AssetBundles" + "\\";
                path = path.Replace("/", "\\");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                path = Application.persistentDataPath + "/APP/FangAnBrowse/";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                path = CSencesController.strAndroidPath + "FangAnBrowse/";
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                path = Application.persistentDataPath + "/App/FangAnBrowse/";
            }
        }
        else
        {
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                path = Application.dataPath.Replace("Assets", "AssetBundles") + "/" + FangAnID + "/";
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                path = Application.dataPath.Replace("Assets", "") + "AssetBundles" + "\\" + FangAnID + "\\";
                path = path.Replace("/", "\\");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                path = Application.persistentDataPath + "/APP/FangAnBrowse/" + FangAnID + "/";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                path = CSencesController.strAndroidPath + "FangAnBrowse/" + FangAnID + "/";
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                path = Application.persistentDataPath + "/App/FangAnBrowse/" + FangAnID + "/";
            }
        }

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            path = path + fileName;
        }
        else
        {
            path = "file://" + path + fileName;
        }

        return path;
    }
    public static string ReturnAIRoomHouseJsonChoosePath(string path)
    {
        shareMethods.AddDiagnosisLogStrMessage("ReturnAIRoomHouseJsonChoosePath path=" + path);
        // Drops the source folder; the JSON file is placed in the "Others" folder of each
        // platform.
        string fileName = System.IO.Path.GetFileName(path);

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            path = Application.dataPath.Replace("Assets", "AssetBundles") + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            path = Application.dataPath.Replace("Assets", "") + "AssetBundles" + "\\";
            path = path.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.persistentDataPath + "/APP/Others/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            path = CSencesController.strAndroidPath + "Others/";
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.persistentDataPath + "/App/Others/";
        }

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            path = path + fileName;
        }
        else
        {
            path = "file://" + path + fileName;
        }

        shareMethods.AddDiagnosisLogStrMessage("ReturnAIRoomHouseJsonChoosePath 22 path=" + path);
        return path;
    }
    /// <summary>
    /// Write asset bytes to a file, creating its folder if needed
    /// </summary>
    /// <param name="path"></param>
    /// <param name="info"></param>
    /// <param name="length"></param>
    public static void CreateAssetsFile(string path, byte[] info, int length)
    {
        // The folder is found by splitting on "/" (or "\\" in the Windows editor) and removing the
        // last segment. For example, ".../Furnitures/7/a.unity3d" gives ".../Furnitures/7/".
        string[] a = path.Split('/');
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            a = path.Split('\\');
        }
        string path2 = path.Replace(a[a.Length - 1], "");
        // The Windows player uses `Path.GetDirectoryName`, because its paths are built with
        // forward slashes after a drive root.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            path2 = Path.GetDirectoryName(path);
        }

        // Creates any missing parent folders before opening the file, since `FileStream` cannot
        // create folders.
        if (!Directory.Exists(path2))
        {
            Directory.CreateDirectory(path2);
        }

        // Create truncates any existing file before writing; length must not exceed info.Length.
        FileStream fs = new FileStream(path, FileMode.Create);
        // Writes only the first `length` bytes of `info`, so a buffer larger than the payload can
        // be passed.
        fs.Write(info, 0, length);
        fs.Close();
        fs.Dispose();
    }
    /// <summary>
    /// Delete File
    /// </summary>
    /// <param name="path"></param>
    public static void DeleteAssetsFile(string path)
    {
        // A path that does not exist is ignored and no exception is raised.
        shareMethods.AddDiagnosisLogStrMessage("DeleteAssetsFile path=" + path);
        System.IO.FileInfo file = new System.IO.FileInfo(path);
        if (file.Exists)
        {
            file.Delete();
        }
    }


	/// <summary>
	/// Create Log file and add information
	/// </summary>
	/// <param name="path"></param>
	/// <param name="info"></param>
	/// <param name="length"></param>
	public static void CreateU3dLogFile(string path, string info, int length = 0)
    {
        // A null or empty path makes the whole method do nothing.
        if (path != null && path.Length > 0)
        {
            string[] a = path.Split('/');
            // The folder is worked out the same way as in `CreateAssetsFile`; on Windows the next
            // branch replaces it with `Path.GetDirectoryName`.
            string path2 = path.Replace(a[a.Length - 1], "");

            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                path2 = Path.GetDirectoryName(path);
            }
            else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // Removes the URL prefix from the file path so that `FileInfo` gets a plain path
                // on macOS.
                path = path.Replace("file://", "");
            }

            if (!Directory.Exists(path2))
            {
                Directory.CreateDirectory(path2);
            }

            // Any I/O error is caught and discarded by the empty catch, so writing a log never
            // throws to the caller.
            try
            {
                StreamWriter sw;
                System.IO.FileInfo file = new System.IO.FileInfo(path);

                // Both branches call `CreateText`, which overwrites the file, so the log holds
                // only the latest `info` line and nothing is appended.
                if (!file.Exists)
                {
                    sw = file.CreateText();
                }
                else
                {
                    sw = file.CreateText();
                }
                sw.WriteLine(info);
                sw.Close();
                sw.Dispose();
            }
            catch
            {
            }
        }
        info = null;
    }

    /// <summary>
    /// Runs as a coroutine. It finds the first `textureList` entry whose `Code` appears in the
    /// child's name and stops there, so later matching entries are ignored. A .unity3d shader URL
    /// selects a preset material; any other value falls back to the default material.
    /// </summary>
    public IEnumerator SetChildGObjShader(GameObject childobj, List<ProductModelSubGroups> textureList, Products productParms)
    {
        shareMethods.AddDiagnosisLogStrMessage("SetChildGObjShader");
        for (int j = 0; j < textureList.Count; j++)
        {
            if (childobj != null)
            {
                if (childobj.name.Contains(textureList[j].Code))
                {
                    // The URL counts as a bundle only if it is non-null, longer than five
                    // characters and contains ".unity3d"; anything else takes the default-material
                    // branch.
                    if (textureList[j].ShaderUrl != null && textureList[j].ShaderUrl.Length > 5 && textureList[j].ShaderUrl.ToLower().Contains(".unity3d"))
                    {
                        // Keywords are tested in order, and the first match wins. For example,
                        // "x_transparent_boli.unity3d" matches the lvzhi group before glass is
                        // tested.
                        if (textureList[j].ShaderUrl.ToLower().Contains("lvzhi") || textureList[j].ShaderUrl.ToLower().Contains("toutie02") || textureList[j].ShaderUrl.ToLower().Contains("toutie") || textureList[j].ShaderUrl.ToLower().Contains("transparent"))
                        {
                            setProShader(shareMethods.lvZhiMat_PC, childobj, textureList[j].ShaderUrl);
                        }
                        else if (textureList[j].ShaderUrl.ToLower().Contains("buxiugang"))
                        {
                            setProShader(shareMethods.buXiuGangMat, childobj, textureList[j].ShaderUrl);
                        }
                        else if (textureList[j].ShaderUrl.ToLower().Contains("boli") && !textureList[j].ShaderUrl.ToLower().Contains("heiseboli") && !textureList[j].ShaderUrl.ToLower().Contains("moshaboli") && !textureList[j].ShaderUrl.ToLower().Contains("chaseboli"))
                        {
                            setProShader(shareMethods.BoLiMat, childobj, textureList[j].ShaderUrl);
                        }
                        else if (textureList[j].ShaderUrl.ToLower().Contains("heiseboli"))
                        {
                            setProShader(shareMethods.HeiSeBoLiMat, childobj, textureList[j].ShaderUrl);
                        }
                        else if (textureList[j].ShaderUrl.ToLower().Contains("moshaboli"))
                        {
                            setProShader(shareMethods.MoShaBoLiMat, childobj, textureList[j].ShaderUrl);
                        }
                        else if (textureList[j].ShaderUrl.ToLower().Contains("chaseboli"))
                        {
                            setProShader(shareMethods.ChaSeBoLiMat, childobj, textureList[j].ShaderUrl);
                        }

                        else if (textureList[j].ShaderUrl.ToLower().Contains("shuangmian"))
                        {
                            setProShader(shareMethods.ShuangMianMat, childobj, textureList[j].ShaderUrl);
                        }
                        else
                        {
                            setProShader(shareMethods.furnitureDefMat, childobj, textureList[j].ShaderUrl);
                        }
                        // Yields one frame after the swap, then stops scanning the list.
                        yield return 0;
                        break;
                    }
                    else
                    {
                        if (childobj != null && childobj.GetComponent<Renderer>() != null && childobj.GetComponent<Renderer>().material != null)
                        {
                            Texture tex = null;
                            // The old main texture is carried over only if the current shader is
                            // named exactly "Diffuse" and has a texture set.
                            if (childobj.GetComponent<Renderer>().material.HasProperty("_MainTex") && childobj.GetComponent<Renderer>().material.shader.name == "Diffuse" && childobj.GetComponent<Renderer>().material.mainTexture != null)
                            {
                                tex = childobj.GetComponent<Renderer>().material.mainTexture;
                            }
                            // This branch uses this instance's `furnitureDefMat` field, while the
                            // bundle branch above uses `shareMethods.furnitureDefMat`.
                            childobj.GetComponent<Renderer>().material = furnitureDefMat;
                            if (tex != null)
                            {
                                childobj.GetComponent<Renderer>().material.mainTexture = tex;
                            }
                        }
                        break;
                    }
                }
            }


        }
    }

    /// <summary>
    /// Replaces the renderer's material with `mat` and carries the previous main texture over
    /// whatever the old shader was. The `url` argument is only passed in; the method body does not
    /// read it.
    /// </summary>
    public void setProShader(Material mat, GameObject obj, string url)
    {
        shareMethods.AddDiagnosisLogStrMessage("setProShader");

        if (obj != null && obj.GetComponent<Renderer>() != null && obj.GetComponent<Renderer>().material != null)
        {
            Texture tex = null;
            // Reads `_MainTex` only when the current material has that property, so materials
            // without a main texture do not hand over a null texture.
            if (obj.GetComponent<Renderer>().material.HasProperty("_MainTex") && obj.GetComponent<Renderer>().material.mainTexture != null)
            {
                tex = obj.GetComponent<Renderer>().material.mainTexture;
            }
            obj.GetComponent<Renderer>().material = mat;
            if (tex != null)
            {
                obj.GetComponent<Renderer>().material.mainTexture = tex;
            }
        }
    }

    /// <summary>
    /// Call for point number of elements
    /// </summary>
    /// <returns></returns>
    public static int getCurrentPointNum()
    {
        shareMethods.AddDiagnosisLogStrMessage("getCurrentPointNum");

        int count = 0;
        // A null or empty point list counts as zero. `currentProgramData` itself must already be
        // set, or this line throws.
        if (currentProgramData.PointList != null && currentProgramData.PointList.Count > 0)
        {
            for (int i = 0; i < currentProgramData.PointList.Count; i++)
            {
                // Only entries with `DeleteStatus` 0 are counted, so soft-deleted points are left
                // out.
                if (currentProgramData.PointList[i].DeleteStatus == 0)
                {
                    count++;
                }
            }
        }

        return count;
    }
    /// <summary>
    /// Call for Product number of elements
    /// </summary>
    /// <returns></returns>
    public static int getCurrentProductNum()
    {
        shareMethods.AddDiagnosisLogStrMessage("getCurrentProductNum");

        int count = 0;
        if (currentProgramData.RoomProductDtoList != null && currentProgramData.RoomProductDtoList.Count > 0)
        {
            for (int i = 0; i < currentProgramData.RoomProductDtoList.Count; i++)
            {
                // As with points, rows with a non-zero `DeleteStatus` are treated as deleted and
                // not counted.
                if (currentProgramData.RoomProductDtoList[i].DeleteStatus == 0)
                {
                    count++;
                }
            }
        }
        return count;
    }
    /// <summary>
    /// Check Show The Family New Controller
    /// </summary>
    /// <returns></returns>
    public static bool isShowFamilyNew()
    {
        shareMethods.AddDiagnosisLogStrMessage("isShowFamilyNew");
        // Returns true if at least one live point or product exists. Points are checked first, so
        // the product count and its log entry are skipped whenever any point exists.
        if (getCurrentPointNum() > 0)
        {
            return true;
        }
        if (getCurrentProductNum() > 0)
        {
            return true;
        }
        return false;
    }

}
