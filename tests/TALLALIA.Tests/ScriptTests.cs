/*
 * Checks Script.Analyze on scripts written into Source. Events mode with recursion follows Extends
 * to the parent script and merges its events into AllEvents, while Events keeps only the script's
 * own. States mode files each function and event under its state, with offsets into the text, and
 * Imports mode lists the imported scripts.
 */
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
            // The child overrides OnInit, which must then appear once.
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

            // The keyword comes out as Event even where the source wrote event, while names, types
            // and default values keep their spelling.
            Assert.Equal(new[]
            {
                "Event OnHit(ObjectReference akAggressor, Form akSource, bool abPowerAttack)",
                "Event OnInit()",
                "Event onUpdate(float afDelay = 0.5, bool abForce)"
            }, script.AllEvents.Select(e => e.Signature));
            // Events holds only the child's own two.
            Assert.Equal(2, script.Events.Count);

            // Analyzed alone, so AllEvents[0] is the base's own OnInit.
            var baseScript = new Script(TestGame.Source + "/EventsBase.psc");
            baseScript.Analyze(AnalyzeMode.Events, false);
            // The description is the {…} line under the event, with the braces stripped.
            Assert.Equal("Called when it starts", baseScript.AllEvents[0].Description);
        }

        [Fact]
        public void AnalyzeStatesPutsEachFunctionAndEventInItsStateAndImportsAreListed()
        {
            string text =
                "ScriptName Outlined Extends Quest\r\n" +
                "Import Utility\r\n" +
                "import Debug\r\n" +
                "Int Function Outside(int a = 1)\r\n" +
                "{Out of any state}\r\n" +
                "EndFunction\r\n" +
                "Auto State Waiting ; waits for the player\r\n" +
                "  Event OnActivate(ObjectReference akActionRef)\r\n" +
                "  EndEvent\r\n" +
                "EndState\r\n" +
                "State Busy\r\n" +
                "  Function Work()\r\n" +
                "  EndFunction\r\n" +
                "EndState\r\n" +
                "Event OnInit()\r\n" +
                "EndEvent\r\n";
            var script = new Script(TestGame.WriteScript("Outlined", text));

            script.Analyze(AnalyzeMode.States, false);
            script.Analyze(AnalyzeMode.Imports, false);

            // The unnamed state "" holds what sits outside any State block and comes first; named
            // states follow in text order.
            Assert.Equal(new[] { "", "Waiting", "Busy" }, script.States.Select(s => s.Name));
            PapyrusState empty = script.States[0], waiting = script.States[1], busy = script.States[2];
            Assert.Equal(new[] { "Outside" }, empty.Functions.Select(f => f.Name));
            Assert.Equal("Int Function Outside(int a = 1)", empty.Functions[0].Signature);
            Assert.Equal("Out of any state", empty.Functions[0].Description);
            // OnInit after the last EndState still goes to the unnamed state.
            Assert.Equal(new[] { "OnInit" }, empty.Events.Select(e => e.Name));
            Assert.Equal(new[] { "OnActivate" }, waiting.Events.Select(e => e.Name));
            Assert.Empty(waiting.Functions);
            Assert.Equal(new[] { "Work" }, busy.Functions.Select(f => f.Name));

            Assert.True(waiting.Auto);
            Assert.False(busy.Auto);
            // The description comes from the ; comment on the State line, with the marker and
            // space removed.
            Assert.Equal("waits for the player", waiting.Description);
            // Offsets are character indexes into the text, \r\n included: a state starts at Auto
            // when present and ends just past EndState.
            Assert.Equal(text.IndexOf("Auto State"), waiting.StartOffset);
            Assert.Equal(text.IndexOf("EndState") + "EndState".Length, waiting.EndOffset);
            Assert.Equal(text.IndexOf("State Busy"), busy.StartOffset);
            // Length is end minus start.
            Assert.Equal(text.LastIndexOf("EndState") + "EndState".Length - busy.StartOffset, busy.Length);
            // An event's start skips the indent and points at Event.
            Assert.Equal(text.IndexOf("Event OnActivate"), waiting.Events[0].StartOffset);

            // Import is matched in either case, and names are listed in text order.
            Assert.Equal(new[] { "Utility", "Debug" }, script.Imports);
        }
    }
}
