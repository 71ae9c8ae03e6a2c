/*
 * Builds a slide deck from a list of ExportPPTData records. CreatePPT starts one download
 * coroutine per non-empty image URL and raises a flag. FixedUpdate waits until the shared
 * CorourineCount falls to zero, then runs WaitDownLoadEnd. That method lays out photo slides and
 * paged product slides, then passes the deck to an asynchronous save dialog. Downloaded textures
 * are shared through imagesDic, keyed by URL, and SetPhotoPage reads only from it, so an image
 * whose download failed is simply left out. WaitDownLoadEnd ends by calling Close, which drops the
 * deck, clears the cached images and data, and closes the loading panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using UnityEngine;

public class ExportPPTv2 : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so other code reaches the exporter through ExportPPTv2.Instance once this
    /// component has woken.
    /// </summary>
    public static ExportPPTv2 Instance;

    /// <summary>
    /// Holds the records between CreatePPT and the deferred build. CreatePPT stores the caller's
    /// list itself, not a copy, so Close clears the caller's list too.
    /// </summary>
    List<ExportPPTData> exportdatas = new List<ExportPPTData>();
    Aspose.Slides.Presentation pres;

    Aspose.Slides.Presentation TemplatePPT;
    int InsertIndex;
    int TemplatePPTpageCount;
    /// <summary>
    /// Downloaded textures keyed by their URL. A URL whose download failed has no entry, and a
    /// repeated URL just overwrites its entry.
    /// </summary>
    Dictionary<string, Texture2D> imagesDic = new Dictionary<string, Texture2D>();

    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 导出PPTP
    /// </summary>
    public void CreatePPT(List<ExportPPTData> data, string TemplatePath, int insertIndex)
    {
        // An empty list returns before any state changes, so no coroutine starts and the build
        // flag is left as it was.
        if (data.Count == 0)
        {
            return;
        }

        TemplatePPT = null;

        exportdatas = data;

        if (TemplatePPT != null)
        {
            pres = TemplatePPT;

            TemplatePPTpageCount = TemplatePPT.Slides.Count;
        }
        else
        {
            pres = new Aspose.Slides.Presentation();
            // Canvas of 7680 by 4320 units, a 16:9 ratio. The photo layout in SetPhotoPage treats
            // x = 3840 as the centre line.
            pres.SlideSize = new Size(7680, 4320);
        }

        // Each coroutine started below decrements this counter exactly once when it ends, whether
        // or not it succeeded, so zero means every download has finished.
        CorourineCount = 0;

        foreach (var item in data)
        {
            if (item.ImageUrls != null
                && item.ImageUrls.Count > 0)
            {
                foreach (var smalitem in item.ImageUrls)
                {
                    // Empty URLs are neither counted nor downloaded, so they cannot hold the
                    // counter above zero.
                    if (!string.IsNullOrEmpty(smalitem.ImageUrl))
                    {
                        CorourineCount++;
                        StartCoroutine(ExportPPTLoadImage(smalitem.ImageUrl));
                    }
                }
            }
        }

        // Each coroutine runs only up to its first yield before this line, so no decrement has
        // happened yet. If no URLs were found, the counter is already zero and the next
        // FixedUpdate builds at once.
        Createing = true;
    }

    int CorourineCount = 0;

    bool Createing = false;

    public void FixedUpdate()
    {
        // Polls on each physics step; clearing the flag after the build means each CreatePPT
        // produces one build.
        if (Createing && CorourineCount == 0)
        {
            WaitDownLoadEnd();
            Createing = false;
        }
    }

    /// <summary>
    /// Works through each record in order. It first adds a photo section, titled with SolutionName,
    /// for images that have no RoomGuid. Then, for each product group, it adds a photo section of
    /// the images whose RoomGuid matches the group, followed by that group's product pages, eight
    /// products per page.
    /// </summary>
    public void WaitDownLoadEnd()
    {
        for (int i = 0; i < exportdatas.Count; i++)
        {
            ExportPPTData item = exportdatas[i];

            List<string> newImage = new List<string>();

            if (item.ImageUrls != null
                && item.ImageUrls.Count > 0)
            {
                foreach (var imageitem in item.ImageUrls)
                {
                    if (string.IsNullOrEmpty(imageitem.RoomGuid))
                    {
                        newImage.Add(imageitem.ImageUrl);
                    }
                }
            }

            if (newImage.Count > 0)
            {

                SetPhotoPage(newImage, item.SolutionName);

            }
            for (int j = 0; j < item.dicProducts.Count; j++)
            {
                pptProduct pptProductItem = item.dicProducts[j];

                // Room photos are only looked up for groups that have a RoomGuid; the product-page
                // block below runs for every group either way.
                if (!string.IsNullOrEmpty(pptProductItem.RoomGuid))
                {

                    List<string> roomImageList = new List<string>();


                    if (item.ImageUrls != null
                             && item.ImageUrls.Count > 0)
                    {
                        foreach (var imageitem in item.ImageUrls)
                        {
                            if (!string.IsNullOrEmpty(imageitem.RoomGuid))
                            {
                                if (imageitem.RoomGuid == pptProductItem.RoomGuid)
                                {
                                    roomImageList.Add(imageitem.ImageUrl);
                                }
                            }
                        }
                    }

                    if (roomImageList.Count > 0)
                    {
                        SetPhotoPage(roomImageList, pptProductItem.RoomName);
                    }
                }
                {
                    // Eight products per page. For example, 17 products gives ceil(2.125) = 3
                    // pages covering indices 0–7, 8–15 and 16; 0 products gives no pages.
                    int PageCount = Mathf.CeilToInt(pptProductItem.products.Count / 8.0f);

                    // Serves as both the left margin and the gap between columns. Column x =
                    // tempP*800 + (tempP+1)*896 gives 896, 2592, 4288 and 5984, and the last card
                    // ends at 6784, leaving 896 units on the right of 7680.
                    int shapW = 896;
                    for (int m = 0; m < PageCount; m++)
                    {
                        Aspose.Slides.Slide templete = pres.AddEmptySlide();

                        var recW = templete.Shapes.AddRectangle(shapW, 300, 1000, 500);
                        recW.AddTextFrame(pptProductItem.RoomName).FitTextToShape();
                        recW.LineFormat.ShowLines = false;


                        int newIndex = 0;
                        // A null product or a product without a texture hits the break below,
                        // which ends this page; the remaining items of this slice are not placed
                        // and are not carried over to the next page.
                        for (int n = m * 8; n < (m + 1) * 8; n++)
                        {
                            if (n < pptProductItem.products.Count && pptProductItem.products[n] != null && pptProductItem.products[n].texture != null)
                            {
                                TempNode tempNode = pptProductItem.products[n];
                                MemoryStream ms = new MemoryStream(tempNode.texture.EncodeToPNG());

                                Aspose.Slides.Picture pic;
                                pic = new Aspose.Slides.Picture(pres, ms);
                                int index = pres.Pictures.Add(pic);

                                // newIndex counts the cards placed on this page. Cards 0–3 go on
                                // the top row (y 1000) and cards 4–7 on the bottom row (y 2500),
                                // with tempP as the column; for example, newIndex 5 gives tempP 1,
                                // x 2592, y 2500.
                                int tempP = newIndex;
                                int DiffHie = 0;
                                if (tempP >= 4)
                                {
                                    tempP -= 4;
                                }

                                if (newIndex >= 4)
                                {
                                    DiffHie = 2500;
                                }
                                else
                                {
                                    DiffHie = 1000;
                                }

                                templete.Shapes.AddPictureFrame(index, tempP * 800 + (tempP + 1) * shapW, DiffHie, 800, 600);

                                // Only texture is checked above, so LogoTexture must also be
                                // present for each product placed here.
                                Texture2D logoTexture = tempNode.LogoTexture;

                                MemoryStream ms1 = new MemoryStream(logoTexture.EncodeToPNG());
                                Aspose.Slides.Picture pic1 = new Aspose.Slides.Picture(pres, ms1);
                                int index1 = pres.Pictures.Add(pic1);
                                // The logo overlays the top-left corner of the product picture at
                                // width 200, with height following the logo's aspect ratio; a
                                // 300×150 logo becomes 200×100.
                                var rect = templete.Shapes.AddPictureFrame(index1, tempP * 800 + (tempP + 1) * shapW, DiffHie, 200, (int)(200 * ((float)logoTexture.height / (float)logoTexture.width)));

                                // Name, size and count boxes are stacked at 650, 800 and 950 below
                                // the row's top, under the 600-high picture.
                                var rect1 = templete.Shapes.AddRectangle(tempP * 800 + (tempP + 1) * shapW, DiffHie + 650, 800, 160);
                                var tr = rect1.AddTextFrame(tempNode.Name);
                                tr.FitTextToShape();
                                //分配好宽度，自动换行
                                tr.FitShapeToText = true;
                                // FitShapeToText resizes the box to fit its text, so the box is
                                // re-centred within the 800-wide column; a 500-wide box moves
                                // right by 150.
                                rect1.X = rect1.X + (800 - rect1.Width) / 2;
                                rect1.LineFormat.ShowLines = false;

                                var rect11 = templete.Shapes.AddRectangle(tempP * 800 + (tempP + 1) * shapW, DiffHie + 800, 800, 165);
                                // Size uses '_' as its separator and is shown with '*' instead.
                                var tr1 = rect11.AddTextFrame(System.Text.RegularExpressions.Regex.Replace(tempNode.Size, "_", "*"));
                                tr1.FitTextToShape();
                                //分配好宽度，自动换行
                                tr1.FitShapeToText = true;
                                rect11.X = rect11.X + (800 - rect11.Width) / 2;
                                rect11.LineFormat.ShowLines = false;

                                var rect2 = templete.Shapes.AddRectangle(tempP * 800 + (tempP + 1) * shapW, DiffHie + 950, 800, 160);
                                var tr2 = rect2.AddTextFrame(tempNode.Number + "个");
                                tr2.FitTextToShape();
                                //分配好宽度，自动换行
                                tr2.FitShapeToText = true;
                                rect2.X = rect2.X + (800 - rect2.Width) / 2;
                                rect2.LineFormat.ShowLines = false;


                                newIndex++;
                            }
                            else
                            {
                                break;
                            }

                        }
                    }
                }
            }
        }


        // A new presentation starts with one blank slide, so a count above one means content was
        // added. That blank slide is removed on the new-deck path before saving.
        if (pres.Slides.Count > 1)
        {
            if (TemplatePPT == null)
            {
                pres.Slides.RemoveAt(0);
            }
            else
            {
                if (InsertIndex > 0 && InsertIndex <= TemplatePPTpageCount)
                {
                    // Moves template pages from InsertIndex onward to after the generated slides.
                    // With 5 template pages and InsertIndex 3, pages at indices 2–4 are cloned to
                    // the end, and the loop below then deletes indices 4, 3 and 2, which yields
                    // template pages 1–2, then the generated slides, then template pages 3–5.
                    for (int i = InsertIndex - 1; i < TemplatePPTpageCount; i++)
                    {
                        TemplatePPT.CloneSlide(TemplatePPT.Slides[i], TemplatePPT.Slides.Count + 1);
                    }

                    // Deleting from the highest index down keeps the lower indices still to be
                    // removed valid.
                    for (int i = TemplatePPTpageCount - 1; i >= InsertIndex - 1; i--)
                    {
                        TemplatePPT.Slides.RemoveAt(i);
                    }
                }

            }


            try
            {
                var extensions = new[] {
                new SFB.ExtensionFilter("","ppt"),
                };
                // The save panel is async, so the callback keeps its own reference to the deck,
                // since Close may already have set pres to null.
                var savePres = pres;
                // The suggested file name is the first record's SolutionName. The callback runs
                // later, after Close has already run.
                SFB.StandaloneFileBrowser.SaveFilePanelAsync("保存文件", "", exportdatas[0].SolutionName, extensions, (string path) => {

                    if (!string.IsNullOrEmpty(path))
                    {
                        try
                        {
                            // Any write error, such as the target file being open elsewhere, falls
                            // to the catch and shows the failure tip.
                            savePres.Write(path);
                            AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存ppt成功", 1);
                        }
                        catch (Exception)
                        {
                            AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存ppt失败，请确认替换保存的文件是否关闭", 3);
                        }
                    }
                });

            }
            catch (Exception e)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存ppt失败，请确认替换保存的文件是否关闭", 3);
            }
        }
        // Runs as soon as the dialog has been requested, whether or not anything was saved, and
        // also hides the loading panel.
        Close();
    }


    public void Close()
    {
        pres = null;

        imagesDic.Clear();
        exportdatas.Clear();
        ZFTools.CloseLoadingPanel();
    }


    /// <summary>
    /// Places two photos per slide. Image 0 opens a new slide with the title on the left half; odd
    /// j go on the right half of the latest slide; even j above zero open a new slide on the left
    /// half. Images missing from imagesDic are skipped but still take up their j position; for
    /// example, images 0, 1 and 2 give slide A (0 plus title, 1) and slide B (2).
    /// </summary>
    public void SetPhotoPage(List<string> images, string name)
    {
        for (int j = 0; j < images.Count; j++)
        {
            if (imagesDic.ContainsKey(images[j]))
            {
                Texture2D tex = imagesDic[images[j]];

                if (tex.width > 800)
                {
                    // Textures wider than 800 are resampled to 800 high, keeping the aspect ratio,
                    // before PNG encoding; 1600×1200 becomes 1066×800.
                    tex = ScaleTexture(tex, (int)(((float)tex.width / tex.height) * 800), 800);
                }

                MemoryStream ms1 = new MemoryStream(tex.EncodeToPNG());
                Aspose.Slides.Picture pic1 = new Aspose.Slides.Picture(pres, ms1);
                int index1 = pres.Pictures.Add(pic1);

                // Every photo frame is 2000 high, with width taken from the aspect ratio; a 4:3
                // image becomes 2666 wide.
                int picWidth = (int)(((float)tex.width / tex.height) * 2000);
                int picHeight = 2000;

                if (j == 0)
                {
                    // The left-half photo is right-aligned 150 units short of the centre line; a
                    // photo wider than 3690 gets a 50-unit gap instead. For width 2666, x = 3840 −
                    // 2666 − 150 = 1024.
                    int offect = 150;
                    if ((3840 - picWidth - 150) < 0)
                    {
                        offect = 50;
                    }

                    Aspose.Slides.Slide templete = pres.AddEmptySlide();

                    templete.Shapes.AddPictureFrame(index1, 3840 - picWidth - offect, 1700, picWidth, picHeight);

                    Aspose.Slides.Shape rect1 = templete.Shapes.AddRectangle(3840 - picWidth - offect, 700, 2000, 250);
                    Aspose.Slides.TextFrame tr = rect1.AddTextFrame(name);
                    tr.FitTextToShape();
                    //分配好宽度，自动换行
                    tr.FitShapeToText = true;
                    // After the frame resizes to its text, the title is centred on x = 3840,
                    // whatever its width.
                    rect1.X = 3840 - rect1.Width / 2;
                    rect1.LineFormat.ShowLines = false;
                }
                else
                {
                    if (j % 2 == 0)
                    {
                        pres.AddEmptySlide();
                        int offect = 150;
                        if ((3840 - picWidth - 150) < 0)
                        {
                            offect = 50;
                        }
                        pres.Slides[pres.Slides.Count - 1].Shapes.AddPictureFrame(index1, 3840 - picWidth - offect, 1700, picWidth, picHeight);
                    }
                    else
                    {
                        int offect = 150;

                        // The right-half photo starts just past the centre line, at 3840 plus 150,
                        // or plus 50 if it would run past 7680.
                        if ((3840 + 150 + picWidth) > 7680)
                        {
                            offect = 50;
                        }
                        pres.Slides[pres.Slides.Count - 1].Shapes.AddPictureFrame(index1, 3840 + offect, 1700, picWidth, picHeight);
                    }
                }


            }
        }
    }

    //重新划分纹理像素
    public Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        // Resamples with bilinear filtering into a new mipmapped texture that the caller owns.
        // Destination pixel px has row px / targetWidth and column px % targetWidth. incX reduces
        // to 1/targetWidth, so the sample point is (column/targetWidth, row/targetHeight) in
        // normalized coordinates. The source must be readable for GetPixelBilinear.
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);

        UnityEngine.Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / source.width) * ((float)source.width / targetWidth);
        float incY = (1.0f / source.height) * ((float)source.height / targetHeight);

        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
        }

        result.SetPixels(rpixels, 0);
        result.Apply();

        return result;
    }

    IEnumerator ExportPPTLoadImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            imagesDic[url] = www.texture;
        }

        // Decrements after success and after error alike, so a failed URL does not keep
        // FixedUpdate waiting.
        CorourineCount--;
    }
}
