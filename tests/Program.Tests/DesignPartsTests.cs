using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Parts of the design scene that a click reaches from the start: the tracing image in 3D and the tip panel's language.
    /// </summary>
    [Collection("Engine")]
    public class DesignPartsTests
    {
        [Fact]
        public void TheTracingImageButtonShowsTheImageIn3DAndHidesItAgain()
        {
            View3DTests.Design(server =>
            {
                UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => ShareMethods.is3D);
                TopOpratePanel top = UIBaseManger.GetWindow<TopOpratePanel>();
                top.ShowFasBtn.onClick.Invoke();
                Assert.True(CHouse3D.cHouse3D.facsimile3D.activeSelf);
                Assert.Same(GlobalObject.facsimileTexture.GetComponent<MeshRenderer>().material.mainTexture, CHouse3D.cHouse3D.facsimile3D.GetComponent<MeshRenderer>().material.mainTexture);
                top.ShowFasBtn.onClick.Invoke();
                Assert.False(CHouse3D.cHouse3D.facsimile3D.activeSelf);
            });
        }

        [Fact]
        public void AChangeOfLanguageRelabelsTheTips()
        {
            View3DTests.Design(server =>
            {
                CUserInterface.userInterface.fnSetCurLanguage("EN");
                MobileTipPanel tips = MobileUIManager.GetWindow<MobileTipPanel>();
                Assert.Equal(MultilingualController.getMultilingualByKey("滑动我开始绘制"), tips.SliderDrawTip.GetComponentInChildren<Text>().text);
                Assert.NotEqual("滑动我开始绘制", tips.SliderDrawTip.GetComponentInChildren<Text>().text);
                CUserInterface.userInterface.fnSetCurLanguage("zh-Hans");
            });
        }
    }
}
