using System.Linq;
using TALLALIA.Model;
using Xunit;

namespace TALLALIA.Tests
{
    public class ScriptTests
    {
        [Fact]
        public void AnalyzeEventsRecursiveListsOwnAndInheritedEventsWithSignatures()
        {
            TestGame.WriteScript("EventsBase",
                "ScriptName EventsBase Extends Form\r\n" +
                "\r\n" +
                "Event OnInit()\r\n" +
                "{Called when it starts}\r\n" +
                "EndEvent\r\n" +
                "\r\n" +
                "event onUpdate(float afDelay = 0.5, bool abForce)\r\n" +
                "EndEvent\r\n");
            string child = TestGame.WriteScript("EventsChild",
                "ScriptName EventsChild Extends EventsBase\r\n" +
                "\r\n" +
                "Event OnHit(ObjectReference akAggressor, Form akSource, bool abPowerAttack)\r\n" +
                "EndEvent\r\n" +
                "\r\n" +
                "Event OnInit()\r\n" +
                "EndEvent\r\n");

            var script = new Script(child);
            script.Analyze(AnalyzeMode.Events, true);

            Assert.Equal(new[]
            {
                "Event OnHit(ObjectReference akAggressor, Form akSource, bool abPowerAttack)",
                "Event OnInit()",
                "Event onUpdate(float afDelay = 0.5, bool abForce)"
            }, script.AllEvents.Select(e => e.Signature));
            Assert.Equal(2, script.Events.Count);

            var baseScript = new Script(TestGame.Source + "/EventsBase.psc");
            baseScript.Analyze(AnalyzeMode.Events, false);
            Assert.Equal("Called when it starts", baseScript.AllEvents[0].Description);
        }
    }
}
