using System.Net;
using TranslateService;
using Xunit;

namespace TALLALIA.Tests
{
    public class GoogleTranslateServiceTests
    {
        [Fact]
        public void TranslateGoesWordByWordThroughTheStandInAndGivesNullWhenItIsDown()
        {
            IWebProxy previous = WebRequest.DefaultWebProxy;
            ITranslator translator = new GoogleTranslateService();
            try
            {
                int port;
                using (var server = new TranslateServer(0))
                {
                    port = server.Port;
                    WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
                    // Capitals follow the source word (Hello to Bonjour), and the quotes and comma
                    // come back through the JSON unchanged.
                    Assert.Equal("Bonjour monde, \"vous\" trouvé le épée", translator.Translate("Hello world, \"you\" found the sword"));
                }

                Assert.Null(translator.Translate("Hello world"));
            }
            finally
            {
                WebRequest.DefaultWebProxy = previous;
            }
        }
    }
}
