/*
 * Takes one house layout solution through save, list, detail, image and JSON download, and delete
 * against a ReplacementServer. OpenPersonalScene first loads the personal scene additively and
 * makes it active, and the test unloads it in its finally block. The layout JSON and two image
 * files are written to a client folder beside the server's data folder, and their paths are passed
 * to saveHouseLayoutSolution, which reports success only through the global tip panel's text.
 * ListOwnSolutions and the detail and delete wrappers each wait for their callback, and Download
 * fetches URLs with UnityWebRequest while stepping the engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class ServerSolutionTests
    {
        /// <summary>
        /// The personal scene, where the program lists solutions (replies reach the lists only there).
        /// </summary>
        private static Scene OpenPersonalScene()
        {
            // Registers build index 0 under that name with an empty setup action, so
            // LoadSceneAsync(0) has a scene to load.
            Engine.AddScene(0, "Scene_Personal", () => { });
            // Additive, so the scenes already loaded stay open.
            AsyncOperation load = SceneManager.LoadSceneAsync(0, LoadSceneMode.Additive);
            ReplacementServer.RunUntil(() => load.isDone);
            Scene scene = SceneManager.GetSceneByName("Scene_Personal");
            SceneManager.SetActiveScene(scene);
            return scene;
        }

        /// <summary>
        /// The request the personal solution panel sends for the customer's own solutions.
        /// </summary>
        private static GetHouseLayoutSolutionResponseResultData ListOwnSolutions(PCController pc)
        {
            // PageSize 8 is larger than the single solution saved, so one page holds every record
            // both after the save and after the delete.
            GetHouseLayoutSolutionsRequestData request = new GetHouseLayoutSolutionsRequestData
            {
                LoginCustomerID = ZFTools.GetCustomerID(),
                SolutionAuthorityTypes = new[] { 0 },
                Status = new[] { 1, 2, 3, 4, 5, 6, 7 },
                OrderBy = 8,
                IsOrderByDescending = true,
                IsListCustomerAllSolutions = true,
                PageSize = 8,
                PageIndex = 1,
                SolutionName = ""
            };
            GetHouseLayoutSolutionResponseResultData list = null;
            pc.personGetHouseLayoutSolutions(request, "PERSON", (ok, data) => list = data);
            ReplacementServer.RunUntil(() => list != null);
            return list;
        }

        [Fact]
        public void SavedSolutionIsListedOpensFromItsJsonUrlAndIsGoneOnceDeleted()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                Scene scene = OpenPersonalScene();
                try
                {
                    PCController pc = server.StartServices();
                    // The layout JSON and a screenshot with its thumbnail, named by their keys as the program writes them.
                    HouseLayoutSolutionDto dto = new HouseLayoutSolutionDto { gUID = Guid.NewGuid().ToString(), name = "Test flat" };
                    dto.RoomList.Add(new RoomDto { gUID = "room-1", name = "Bedroom" });
                    string shot = Guid.NewGuid().ToString();
                    // The ".." climbs out of the data folder, so the files sit next to it rather
                    // than inside it.
                    string folder = Path.Combine(server.DataFolder, "..", "client");
                    Directory.CreateDirectory(folder);
                    string json = Path.Combine(folder, dto.gUID + ".txt");
                    File.WriteAllText(json, JsonConvert.SerializeObject(dto));
                    // The screenshot is added after the JSON is written, so the saved file has no
                    // texture entries while dto carries them into the save call.
                    dto.solutionTextures.Add(new D3ProductScreenshotRelationshipDto { gUID = shot, downLoadUrl = Path.Combine(folder, shot + ".png"), SmallImageUrl = Path.Combine(folder, shot + "_s.png"), isMainPhoto = true });
                    File.WriteAllBytes(dto.solutionTextures[0].downLoadUrl, new byte[] { 1, 2, 3 });
                    File.WriteAllBytes(dto.solutionTextures[0].SmallImageUrl, new byte[] { 4, 5 });
                    // Cleared so the wait below cannot be satisfied by a message left over from an
                    // earlier test.
                    AlertGlobalTipPanel.Instance.text.text = "";

                    // Uploads three paths, in this order: the JSON, the full image and the
                    // thumbnail; the client GUID is empty.
                    pc.saveHouseLayoutSolution(dto, new ClientsResponseData { GUID = "" }, new List<string> { json, dto.solutionTextures[0].downLoadUrl, dto.solutionTextures[0].SmallImageUrl });
                    // saveHouseLayoutSolution takes no callback, so the tip text is the only sign
                    // that saving finished.
                    ReplacementServer.RunUntil(() => AlertGlobalTipPanel.Instance.text.text == "保存成功");
                    Assert.Equal("保存成功", AlertGlobalTipPanel.Instance.text.text);

                    GetHouseLayoutSolutionResponseResultData list = ListOwnSolutions(pc);
                    Assert.True(list.IsOperationSuccess);
                    Assert.Equal(1, list.Result.RecordCount);
                    GetHouseLayoutMutiData item = Assert.Single(list.Result.Solutions);
                    Assert.Equal(dto.gUID, item.SolutionGUID);
                    Assert.Equal("Test flat", item.SolutionName);

                    GetHouseLayoutSolutionDetailReponseResultData detail = null;
                    pc.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), item.SolutionGUID, (ok, data) => detail = data);
                    ReplacementServer.RunUntil(() => detail != null);
                    Assert.True(detail.IsOperationSuccess);
                    // The screenshot and its thumbnail are served back at the URLs the detail carries.
                    BuildingImages image = Assert.Single(detail.Result.Images);
                    Assert.Equal(shot, image.GUID);
                    Assert.Equal(new byte[] { 1, 2, 3 }, Download(image.ImageURL).downloadHandler.data);
                    Assert.Equal(new byte[] { 4, 5 }, Download(image.SmallImageURL).downloadHandler.data);
                    // The list item points at the same thumbnail URL that the detail carries.
                    Assert.Equal(image.SmallImageURL, item.SmallImageFullName);

                    // The JSON opens as the program opens it: the same plan, carrying the solution's ID.
                    UnityWebRequest www = Download(detail.Result.JsonUrl);
                    Assert.True(string.IsNullOrEmpty(www.error));
                    HouseLayoutSolutionDto opened = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(www.downloadHandler.text);
                    Assert.Equal(dto.gUID, opened.gUID);
                    Assert.Equal("Bedroom", Assert.Single(opened.RoomList).name);
                    // The test never sets dto.id, so this ID comes from the server's copy of the
                    // file.
                    Assert.Equal(item.SolutionID, opened.id);

                    DeleteHouseLayoutSolutionReponseResultData deleted = null;
                    bool? deleteOk = null;
                    pc.personDeleteHouseLayoutSolution(ZFTools.GetCustomerID(), item.SolutionGUID, (ok, data) => { deleteOk = ok; deleted = data; });
                    // Waits on the flag, so a failed delete still ends the wait whatever its
                    // reply.
                    ReplacementServer.RunUntil(() => deleteOk.HasValue);
                    Assert.True(deleteOk);
                    Assert.Equal(dto.gUID, deleted.Result.DeleteGUID);
                    list = ListOwnSolutions(pc);
                    Assert.Equal(0, list.Result.RecordCount);
                    Assert.Empty(list.Result.Solutions);
                    // After the delete, the JSON URL must fail to download.
                    Assert.False(string.IsNullOrEmpty(Download(detail.Result.JsonUrl).error));
                }
                finally
                {
                    // Unloading is asynchronous; one engine step lets it proceed before the server
                    // is disposed.
                    SceneManager.UnloadSceneAsync(scene);
                    Engine.Step();
                }
            }
        }

        private static UnityWebRequest Download(string url)
        {
            // Returns the request even when it failed, so callers check its error themselves.
            UnityWebRequest www = UnityWebRequest.Get(url);
            UnityWebRequestAsyncOperation op = www.SendWebRequest();
            ReplacementServer.RunUntil(() => op.isDone);
            return www;
        }
    }
}
