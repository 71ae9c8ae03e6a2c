/*
 * Checks product searches sent through PCController.personGetProducts against a ReplacementServer,
 * comparing the returned product IDs and counts with the server's catalogue. Search waits until
 * the callback has set its success flag, fails the test on a failed reply, and hands back the
 * reply. Each test starts its own server. The Engine collection keeps these tests from running in
 * parallel with others that share the engine.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class ServerCatalogueTests
    {
        /// <summary>
        /// Sends a product search through the program's wrapper and waits for its reply.
        /// </summary>
        private static GetProductDetailsResponseData Search(PCController pc, GetProductsRequestData request)
        {
            bool? success = null;
            GetProductDetailsResponseData reply = null;
            pc.personGetProducts(request, (ok, data) => { success = ok; reply = data; });
            // Waits on the flag rather than the reply, so a callback with a null reply still ends
            // the wait.
            ReplacementServer.RunUntil(() => success.HasValue);
            Assert.True(success);
            return reply;
        }

        [Fact]
        public void TextSearchFindsTheProductsNamedOrCategorisedByTheText()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PCController pc = server.StartServices();
                // As the left menu's search box sends it.
                GetProductDetailsResponseData reply = Search(pc, new GetProductsRequestData { SearchKey = "沙发", PageIndex = 1, PageSize = 10, OrderByType = 2, isShowIn3D = true });
                // IDs are sorted before comparing, so the test does not depend on the order the
                // server returns.
                Assert.Equal(new[] { 1001, 1002 }, reply.Result.Products.Select(p => p.ID).OrderBy(id => id));
                Assert.Equal(2, reply.Result.RecordCount);
                Assert.All(reply.Result.Products, p => Assert.Equal(101, p.CategoryID));
                // Image URLs are built on the listener's base URL, so the program fetches them
                // from the same server.
                Assert.StartsWith(server.Listener.BaseUrl + "files/", reply.Result.Products[0].ImageURL);
            }
        }

        [Fact]
        public void MenuSearchWithAMaterialFilterGivesTheMatchingProductsPageByPage()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PCController pc = server.StartServices();
                // The furniture menu (3) filtered to solid wood, two products a page: three match, two on page 1.
                GetProductsRequestData request = new GetProductsRequestData { ClientMenuID = 3, Meterial = "实木", PageIndex = 1, PageSize = 2, OrderByType = 2, isShowIn3D = true };
                GetProductDetailsResponseData first = Search(pc, request);
                request.PageIndex = 2;
                // The same request object with only PageIndex changed; page 2 must hold the one
                // remaining match of the three.
                GetProductDetailsResponseData second = Search(pc, request);
                Assert.Equal(3, first.Result.RecordCount);
                Assert.Equal(2, first.Result.Products.Count);
                List<ServiceResponseProductData> all = first.Result.Products.Concat(second.Result.Products).ToList();
                Assert.Equal(new[] { 1003, 1006, 1007 }, all.Select(p => p.ID).OrderBy(id => id));
                Assert.All(all, p => Assert.Equal("实木", p.Meterial));
            }
        }
    }
}
