/*
 * Copies a saved house layout as a new solution. saveasHouseByJson parses the layout, fills in
 * screenshot URLs from the scene controller's lookups, and passes the house through
 * DrawRoomScript.ChangeCurDataGUID. It then copies or downloads each screenshot into the folder
 * named by the new house id. The coroutine reports through
 * CUserInterface.fnSaveAsHouseChangeAllGUIDEnd, sending either the serialized house or a message
 * that starts with "Error_". downloadFileByURL is the nested coroutine that fetches a file and
 * writes it to the original and new locations.
 */
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SaveasHouseScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the most recently awakened instance; callers start
    /// saveasHouseByJson through it.
    /// </summary>
    public static SaveasHouseScript saveasHouseScript;
    void Awake()
    {
        saveasHouseScript = this;
    }



    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //通过另存，使用GUID创建副本
    public IEnumerator saveasHouseByJson(string jsonvalue)
    {
        // Waits one frame before doing any work. Empty input skips everything and only reports the
        // "Error_" message at the end.
        yield return 0;
        if (!string.IsNullOrEmpty(jsonvalue))
        {
            PlayU3DData playU3DData = JsonConvert.DeserializeObject<PlayU3DData>(jsonvalue);
            // Replaces the substrings anywhere in the layout text before the second parse, so a
            // value like -Infinity becomes -0 and NaN becomes 0.
            playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("Infinity", "0");
            playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("NaN", "0");
            HouseLayoutSolutionDto house = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(playU3DData.houseLayoutSolutionData);

            //先给solutionTextures赋值，因为java提交的时候不传这个了为了节省流量
            if (house.solutionTextures != null && house.solutionTextures.Count > 0)
            {
                // Screenshot records are looked up by the house GUID, before ChangeCurDataGUID
                // runs further down.
                List<D3ProductScreenshotRelationshipDto> reviewList = CSencesController.Instance.fnGetHouseImageByHouseGUID(house.gUID);
                if (reviewList.Count > 0 && house.solutionTextures.Count > 0)
                {
                    foreach (var relationshipDto1 in house.solutionTextures)
                    {
                        foreach (var dbRelationshipDto in reviewList)
                        {
                            // Only the first record with a matching GUID is applied, because of
                            // the break below.
                            if (dbRelationshipDto.gUID == relationshipDto1.gUID)
                            {
                                // Empty URLs from the lookup never overwrite what the payload
                                // already has. Type and isMainPhoto are always taken from the
                                // lookup.
                                if (!string.IsNullOrEmpty(dbRelationshipDto.downLoadUrl))
                                {
                                    relationshipDto1.downLoadUrl = dbRelationshipDto.downLoadUrl;
                                    relationshipDto1.downLoadAllUrl = dbRelationshipDto.downLoadUrl;
                                }
                                if (!string.IsNullOrEmpty(dbRelationshipDto.SmallImageUrl))
                                {
                                    relationshipDto1.SmallImageUrl = dbRelationshipDto.SmallImageUrl;
                                }
                                relationshipDto1.Type = dbRelationshipDto.Type;
                                relationshipDto1.isMainPhoto = dbRelationshipDto.isMainPhoto;

                                // These URL values are temporary. The copy loop later replaces
                                // them with bare file names.
                                if(relationshipDto1.isMainPhoto)
                                {
                                    house.MainImageFullName = relationshipDto1.downLoadAllUrl;
                                    house.MainSmallImageFullName = relationshipDto1.SmallImageUrl;
                                }

                                // Progress is taken from the lookup only when it is positive, so a
                                // zero keeps the payload's value.
                                if (dbRelationshipDto.CloudRenderProgress > 0)
                                {
                                    relationshipDto1.CloudRenderProgress = dbRelationshipDto.CloudRenderProgress;
                                }
                                break;
                            }
                        }
                    }
                }
                reviewList.Clear();
                reviewList = null;

                //这里判断一下是否有无小图的数据，如果有，数据库中取一次，java中没有时不传，防止流量消耗过大
                List<string> GUIDList = new List<string>();
                foreach (D3ProductScreenshotRelationshipDto texDto in house.solutionTextures)
                {
                    if (texDto != null)
                    {
                        if (texDto.SmallImageUrl == null || texDto.SmallImageUrl.Length <= 0)
                        {
                            // Each GUID is wrapped in single quotes, and any embedded quote is
                            // doubled. For example, ab and c'd join into 'ab','c''d'.
                            string guidStr = "\'" + (texDto.gUID ?? "").Replace("'", "''") + "\'";
                            GUIDList.Add(guidStr);
                        }
                    }
                }
                if (GUIDList.Count > 0)
                {
                    string guidStr = string.Join(",", GUIDList.ToArray());
                    Dictionary<string, string> noSmallPhotoDictionary = CSencesController.Instance.fnGetNoSmallImgHouseImageByGUIDs(guidStr);

                    foreach (D3ProductScreenshotRelationshipDto texDto in house.solutionTextures)
                    {
                        if (texDto != null)
                        {
                            if (texDto.SmallImageUrl == null || texDto.SmallImageUrl.Length <= 0)
                            {
                                // The returned dictionary is keyed by the raw GUID, not the quoted
                                // form sent in the query.
                                if (noSmallPhotoDictionary.ContainsKey(texDto.gUID))
                                {
                                    texDto.SmallImageUrl = noSmallPhotoDictionary[texDto.gUID];
                                }
                            }
                        }
                    }
                }

            }



            // The downloads below use yield return, and C# does not allow yield inside a try block
            // that has a catch. For that reason the outcome is carried out of the try in this
            // flag.
            bool isSuccess = false;
            try
            {
                // Puts back the id the house had before ChangeCurDataGUID, so the destination
                // folder below uses that id.
                int oldID = house.id;
                DrawRoomScript.drawRoomScript.ChangeCurDataGUID(house, true);
                house.id = oldID;//避免旧数据没有id
                // Appends a fixed suffix to the name.
                house.name = house.name + "副本";
                isSuccess = true;
            }
            catch (Exception e)
            {
                // On failure only the error message is sent, and no files are copied.
                CUserInterface.fnSaveAsHouseChangeAllGUIDEnd("Error_创建副本失败 : " + e.Message);
                isSuccess = false;
            }


            if (isSuccess)
            {
                //需要检查文件是否存在，不存在的话，需要下载
                foreach (D3ProductScreenshotRelationshipDto texDto in house.solutionTextures)
                {
                    if (texDto != null)
                    {
                        string _newSmallLocalPath;
                        if (!string.IsNullOrEmpty(texDto.SmallImageUrl))
                        {
                            // The source path is under the original house id. The target is under
                            // the current id and is named GUID + "_s" + extension, so gUID g1 with
                            // a .jpg URL becomes g1_s.jpg.
                            string localPath = ShareMethods.ReturnPanoramaChoosePath(texDto.SmallImageUrl, house.originalID.ToString());
                            string localFullName = texDto.gUID + "_s" + Path.GetExtension(texDto.SmallImageUrl);
                            _newSmallLocalPath = ShareMethods.ReturnPanoramaChoosePath(localFullName, house.id.ToString());
                            if (File.Exists(localPath.Replace("file://", "")))
                            {
                                File.Copy(localPath.Replace("file://", ""), _newSmallLocalPath.Replace("file://", ""));
                            }
                            else
                            {
                                // Downloads only when there is no local copy. The coroutine waits
                                // for the nested download before moving to the next texture.
                                yield return downloadFileByURL(texDto.SmallImageUrl, localPath, _newSmallLocalPath);
                            }
                            texDto.SmallImageUrl = _newSmallLocalPath;
                        }
                        // Only these type values have a full-size image copied. downLoadAllUrl is
                        // preferred and downLoadUrl is the fallback, and both fields end up
                        // pointing at the same new local file.
                        if (texDto.Type == 0 || texDto.Type == 1 || texDto.Type == 2 || texDto.Type == 4)
                        {
                            if (!string.IsNullOrEmpty(texDto.downLoadAllUrl))
                            {
                                string localPath = ShareMethods.ReturnPanoramaChoosePath(texDto.downLoadAllUrl, house.originalID.ToString());
                                string localFullName = texDto.gUID + Path.GetExtension(texDto.downLoadAllUrl);
                                _newSmallLocalPath = ShareMethods.ReturnPanoramaChoosePath(localFullName, house.id.ToString());
                                if (File.Exists(localPath.Replace("file://", "")))
                                {
                                    File.Copy(localPath.Replace("file://", ""), _newSmallLocalPath.Replace("file://", ""));
                                }
                                else
                                {
                                    yield return downloadFileByURL(texDto.downLoadAllUrl, localPath, _newSmallLocalPath);
                                }
                                texDto.downLoadAllUrl = _newSmallLocalPath;
                                texDto.downLoadUrl = _newSmallLocalPath;
                            }
                            else if (!string.IsNullOrEmpty(texDto.downLoadUrl))
                            {
                                string localPath = ShareMethods.ReturnPanoramaChoosePath(texDto.downLoadUrl, house.originalID.ToString());
                                string localFullName = texDto.gUID + Path.GetExtension(texDto.downLoadUrl);
                                _newSmallLocalPath = ShareMethods.ReturnPanoramaChoosePath(localFullName, house.id.ToString());
                                if (File.Exists(localPath.Replace("file://", "")))
                                {
                                    File.Copy(localPath.Replace("file://", ""), _newSmallLocalPath.Replace("file://", ""));
                                }
                                else
                                {
                                    yield return downloadFileByURL(texDto.downLoadUrl, localPath, _newSmallLocalPath);
                                }
                                texDto.downLoadAllUrl = _newSmallLocalPath;
                                texDto.downLoadUrl = _newSmallLocalPath;
                            }
                        }
                        // The main image names are reset here to file names only, replacing the
                        // URLs set during the merge. Types outside 0, 1, 2 and 4 use the small
                        // image for both names.
                        if (texDto.isMainPhoto)
                        {
                            if (texDto.Type == 0 || texDto.Type == 1 || texDto.Type == 2 || texDto.Type == 4)
                            {
                                house.MainImageFullName = Path.GetFileName(texDto.downLoadAllUrl);
                            }
                            else
                            {
                                house.MainImageFullName = Path.GetFileName(texDto.SmallImageUrl);
                            }
                            house.MainSmallImageFullName = System.IO.Path.GetFileName(texDto.SmallImageUrl);
                        }

                    }
                }


                // The callback gets the whole house as JSON, with its local paths rewritten.
                CUserInterface.fnSaveAsHouseChangeAllGUIDEnd(JsonConvert.SerializeObject(house));
            }
        }
        else
        {
            CUserInterface.fnSaveAsHouseChangeAllGUIDEnd("Error_创建副本失败,数据为空.");
        }
    }

    /// <summary>
    /// Fetches urlStr once and writes the same bytes to both localPath and localPath2, skipping any
    /// path that already exists.
    /// </summary>
    IEnumerator downloadFileByURL(string urlStr, string localPath, string localPath2)
    {
        UnityWebRequest webRequest = UnityWebRequest.Get(urlStr);
        // The timeout is in seconds, so a stalled request is abandoned after five minutes.
        webRequest.timeout = 300;
        yield return webRequest.Send();
        if (!webRequest.isNetworkError)
        {
            // On a network error nothing is written, and the caller still points the texture at
            // the new path.
            if (!(new FileInfo(localPath.Replace("file://", ""))).Exists)
            {
                ShareMethods.CreateAssetsFile(localPath.Replace("file://", ""), webRequest.downloadHandler.data, (int)webRequest.downloadedBytes);
            }
            if (!(new FileInfo(localPath2.Replace("file://", ""))).Exists)
            {
                ShareMethods.CreateAssetsFile(localPath2.Replace("file://", ""), webRequest.downloadHandler.data, (int)webRequest.downloadedBytes);
            }

            // Polls every 0.1 s until either file appears. Each pass subtracts Time.deltaTime, not
            // the wait length, so at 60 frames per second about 300 passes fit in the budget of 5.
            float downloadFileTime = 5;
            while (!File.Exists(localPath.Replace("file://", "")) && !File.Exists(localPath2.Replace("file://", "")) && downloadFileTime > 0)
            {
                yield return new WaitForSeconds(0.1f);
                downloadFileTime -= Time.deltaTime;
            }
        }
    }
}
