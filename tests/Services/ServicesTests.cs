/*
 * Runs the file and data services against real files in a temporary folder for each test:
 * PlanProcessModelService parsing plan files, FileDataService reading and writing part records,
 * the warehouse file, the technology and postforming databases, and label printing. The
 * constructor creates the folder and resets ApplicationServices to an empty container, so no
 * dialog service can be found. Dispose deletes the folder. Plan lines are built from the Header,
 * Part and Board constants, whose fields are joined with §§. The print test sends output through
 * an environment variable and polls for the file that a worker thread writes.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Neodynamic.SDK.Printing;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Service;
using Soldetia.PC7000.Service.Components;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.Service.Interface.OptimizationComponents;
using Soldetia.PC7000.Service.Interface.PostformingDataBaseModel;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Xunit;
using Assert = Xunit.Assert;

namespace Soldetia.Tests.Services
{
    /// <summary>
    /// Shares its collection name with the workflow tests, which also call
    /// ApplicationServices.Initialize, so the two classes never reset the services under each
    /// other.
    /// </summary>
    [Collection("ApplicationServices")]
    public class ServicesTests : IDisposable
    {
        /// <summary>
        /// A unique folder for each test instance, so one test never reads another test's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "services-" + Guid.NewGuid().ToString("N"));

        public ServicesTests()
        {
            Directory.CreateDirectory(_folder);
            // The program composes its services at start; here no dialog service is exported.
            ApplicationServices.Initialize(new CompositionContainer());
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string Write(string name, params string[] lines)
        {
            var path = Path.Combine(_folder, name);
            // Written as UTF-8 without a byte order mark, so the first line starts directly with
            // its record label and § is stored as UTF-8.
            File.WriteAllLines(path, lines, new UTF8Encoding(false));
            return path;
        }

        /// <summary>
        /// Header ends with the order description, and the first 2800 in Board is the board length
        /// that the parse test expects.
        /// </summary>
        private const string Header = "MA000§§2024-05-02§§PC7000§§me§§order.txt§§MM§§EUR§§Order 7";
        private const string Part = "MA010§§1§§Span§§19§§Door§§500§§400§§2§§false§§E1§§§§§§§§500§§400§§500§§400§§2§§2";
        private const string Board = "MA200§§Span§§19§§B1§§B2§§2800§§2070§§1§§1§§1§§10§§10§§10§§10§§4.4";

        [Fact]
        public void PlanFileIsParsedIntoAMainPlanWithItsStripAndParts()
        {
            // MA300 gives the strip width 400 and MA310 the part placed in it. MA010 declares only
            // component 1, so GetComponent(2) gives null.
            var file = Write("main.txt", Header, Part, Board, "MA300§§400", "MA310§§Door§§500§§400§§1§§2", "MA999");
            var service = new PlanProcessModelService();

            var plaene = service.ReadData(file);

            var plan = Assert.IsType<HauptPlan>(Assert.Single(plaene.PlanList));
            Assert.Equal("Order 7", plaene.Info.Description);
            Assert.Equal(2800, plan.Plattendaten.Laenge);
            var strip = Assert.Single(plan.StreifenList);
            Assert.Equal(400, strip.Streifendaten.Streifenbreite);
            var piece = Assert.Single(strip.BauteilList);
            Assert.Equal(2, piece.IdList[1]);
            Assert.True(piece.LastInPlan);
            Assert.Equal("Door", service.GetComponent(1).Bezeichnung);
            Assert.Null(service.GetComponent(2));
        }

        [Fact]
        public void SeparatingCutMakesAHeadPlanWithCrossHeadAndMainSection()
        {
            // MA700 carries the separating cut at 1200, the MA400/MA410 pair becomes the
            // cross-head strip, and the MA300/MA310 pair becomes the main section.
            var file = Write("head.txt", Header, Part, Board, "MA700§§1200", "MA400§§600§§0", "MA410§§Door§§600§§500§§1§§1",
                "MA300§§400", "MA310§§Door§§500§§400§§1§§1", "MA999");

            var plan = Assert.IsType<KopfPlan>(Assert.Single(new PlanProcessModelService().ReadData(file).PlanList));

            Assert.Equal(1200, plan.Trennschnitt.Mass);
            Assert.Single(Assert.Single(plan.Querkopf.StreifenList).BauteilList);
            Assert.Equal(400, Assert.Single(plan.Hauptplan.StreifenList).Streifendaten.Streifenbreite);
        }

        [Fact]
        public void PlanFileWithAMalformedPartLineOrNoHeaderGivesNoPlans()
        {
            // A non-boolean word in the boolean field makes the whole file yield null.
            // FileDataService behaves differently: there a bad line is only listed as an error and
            // the others are still read.
            var badPart = Write("bad.txt", Header, Part.Replace("§§false§§", "§§maybe§§"), Board, "MA999");
            var noHeader = Write("nohead.txt", Part, Board, "MA999");
            var service = new PlanProcessModelService();

            Assert.Null(service.ReadData(badPart));
            Assert.Null(service.ReadData(noHeader));
            // A missing file also gives null and does not throw.
            Assert.Null(service.ReadData(Path.Combine(_folder, "missing.txt")));
        }

        [Fact]
        public void ComponentDataAreReadAndWrittenBackWithTheFormatQuantities()
        {
            // Written with the plan files' separator, which every record type takes from SetFileSeparator.
            var file = Write("parts.txt", Header, Part + "§§Text A", "MA010§§2§§Span§§19§§Rest§§300§§200§§1§§false§§§§§§§§§§300§§200§§300§§200§§0§§0", Board);
            var service = new FileDataService();
            // Set before reading, because these records use §§ and the later test uses ;.
            service.SetFileSeparator("§§");

            // The second record, whose last two quantities are 0, is not among the returned parts.
            var parts = service.ReadComponentData(file).ToList();
            parts[0].FormatRemainingQuantity = 1;
            // The Door line is written back with False for the boolean, the 1 set above as its
            // last quantity, and its trailing text kept.
            service.WriteComponentData(file, parts);

            // The errors are passed as the message, so a failure shows the rejected lines.
            Assert.False(service.HasErrors(), service.GetErrors().ToString());
            Assert.Equal(new[] { "Door" }, parts.Select(p => p.Description));
            Assert.Contains("MA010§§1§§Span§§19§§Door§§500§§400§§2§§False§§E1§§§§§§§§500§§400§§500§§400§§2§§1§§Text A", File.ReadAllLines(file));
        }

        [Fact]
        public void MalformedRecordLineIsListedAsAnErrorAndTheOthersAreRead()
        {
            // The first line has x where a number belongs and 1 where a boolean belongs. The
            // second line is well formed and carries a trailing text.
            var file = Write("parts.txt", "MA010;x;Span;19;Door;500;400;2;1;E1;;;;500;400;500;400;2;2",
                "MA010;2;Span;19;Lid;300;200;1;False;;;;;300;200;300;200;0;0;Text B");
            var service = new FileDataService();
            service.SetFileSeparator(";");

            var parts = service.ReadComponentData(file).ToList();

            Assert.Equal("Lid", Assert.Single(parts).Description);
            Assert.True(service.HasErrors());
            // The error text starts with the rejected line itself.
            Assert.StartsWith("MA010;x;", service.GetErrors().ToString());
        }

        [Fact]
        public void ComponentFactoryCreatesTheRecordOfEachLabel()
        {
            Assert.IsType<Soldetia.PC7000.Service.Components.MA619>(ComponentFactory.Instance.Create(Types.MA619));
            Assert.IsType<Soldetia.PC7000.Service.Components.MA610>(ComponentFactory.Instance.Create(Types.MA610));
        }

        [Fact]
        public void WarehouseFileGivesTheHeaderFirstAndThenItsLines()
        {
            // The first line gives path, plan number and stack, split at semicolons. Each
            // following line becomes an entry with its text as Content.
            var file = Write("warehouse.txt", "C:\\plans\\order.txt;3;2", "rack 4", "rest=rear");
            var service = new FileWarehouseService();

            var entries = service.ReadComponentData(file).ToList();

            var header = Assert.IsType<WarehouseFile>(entries[0]);
            Assert.Equal("C:\\plans\\order.txt", header.Content);
            Assert.Equal(3, header.PlanNumber);
            Assert.Equal(2, header.Stack);
            Assert.Equal("rest=rear", entries[2].Content);
        }

        [Fact]
        public void TechnologyDataAreSavedLoadedAndInterpolatedBetweenRows()
        {
            var file = Path.Combine(_folder, "TechnologyDatabase.tdb");
            var service = new TechDataService();
            // A missing file starts with the default material.
            Assert.Equal("Default", Assert.Single(service.LoadConfiguration(file)).MaterialGroup);
            var material = new Material { MaterialGroup = "Span" };
            // Rows for thicknesses 20 and 10, added with the thicker row first.
            material.AddValues(20, 30, 2000, 4000, 3000);
            material.AddValues(10, 20, 1000, 3000, 2000);
            service.SaveConfiguration(file, new Materials { material });

            var loaded = new TechDataService();
            loaded.LoadConfiguration(file);
            loaded.SetCurrentMaterial("SPAN");
            // Material names match regardless of case. 16 lies 0.6 of the way from 10 to 20, so
            // the carriage speed goes from 1000 toward 2000 and gives 1600, and the overhang goes
            // from 20 toward 30 and gives 26. At 25, beyond the 20 row, that row's blade speed of
            // 4000 is taken unchanged.
            var data = loaded.GetMaterialData("span", 16);

            Assert.Equal("Span", loaded.CurrentMaterial.MaterialGroup);
            Assert.Equal(1600, data.SawCarriageSpeed, 6);
            Assert.Equal(26, data.SawbladeOverhang, 6);
            Assert.Equal(4000, loaded.GetMaterialData("span", 25).SawBladeSpeed);
            // An unknown material gives null, not the default.
            Assert.Null(loaded.GetMaterialData("mdf", 16));
        }

        [Fact]
        public void PostformingRecordsAreSavedAndLoadedByDescriptionAndStack()
        {
            var file = Path.Combine(_folder, "Postforming.pdb");
            var service = new PostformingDataService();
            service.LoadConfiguration(file);
            // Both records share one description and differ by stack, so a lookup needs both keys.
            // Only the first is enabled.
            service.SaveConfiguration(file, new Postformings
            {
                new Postforming(10, 3) { Description = "Edge R3", Stack = 1, Enable = true },
                new Postforming(8, 5) { Description = "Edge R3", Stack = 2, Enable = false },
            });

            var loaded = new PostformingDataService();
            loaded.LoadConfiguration(file);
            loaded.SetCurrentPostforming("edge r3");

            // Description matching ignores case. Stack 2 finds the record built with 8, and stack
            // 3, which no record has, gives null.
            Assert.Equal(8, loaded.GetPostforming("EDGE R3", 2).SawCarriageSpeed);
            // Choosing by description alone picks the stack 1 record.
            Assert.Equal(1, loaded.CurrentPostforming.Stack);
            Assert.Single(loaded.GetEnabledPostformings());
            Assert.Null(loaded.GetPostforming("Edge R3", 3));
        }

        [Fact]
        public void SavingTheLoadedListBackKeepsItsEntries()
        {
            var techFile = Path.Combine(_folder, "TechnologyDatabase.tdb");
            var tech = new TechDataService();
            // Loading the missing file gives the default list, and saving that same list back must
            // keep it.
            tech.SaveConfiguration(techFile, tech.LoadConfiguration(techFile));
            var postformingFile = Path.Combine(_folder, "Postforming.pdb");
            var first = new PostformingDataService();
            first.LoadConfiguration(postformingFile);
            first.SaveConfiguration(postformingFile, new Postformings { new Postforming(10, 3) { Description = "Edge R3", Stack = 1 } });
            var edited = new PostformingDataService();
            // A fresh service loads the list and saves it straight back into the same file;
            // reading the file again must still give the one entry.
            edited.SaveConfiguration(postformingFile, edited.LoadConfiguration(postformingFile));

            Assert.Equal("Default", Assert.Single(new TechDataService().LoadConfiguration(techFile)).MaterialGroup);
            Assert.Equal("Edge R3", Assert.Single(new PostformingDataService().LoadConfiguration(postformingFile)).Description);
        }

        [Fact]
        public void LabelIsPrintedForEachComponentThroughTheLabelJob()
        {
            var output = Path.Combine(_folder, "print");
            // The label job writes a text record of each job into the folder named here. The
            // finally block clears the variable.
            Environment.SetEnvironmentVariable(WindowsPrintJob.OutputFolderVariable, output);
            try
            {
                var label = new ThermalLabel(UnitType.Mm, 100, 50);
                label.Items.Add(new TextItem(1, 1, 80, 10, "") { DataField = "Description" });
                label.Items.Add(new BarcodeItem(1, 20, 80, 20, BarcodeSymbology.Code128, "") { DataField = "MaterialCode" });
                // Größe checks that non-ASCII text comes out as Groesse. Text2 is filled only on
                // the first part.
                label.DataSource = new[]
                {
                    new ComponentInfo(500, 400) { Description = "Door", MaterialCode = "Größe", Text2 = "Edge note" },
                    new ComponentInfo(300, 200) { Description = "Lid", MaterialCode = "Span" },
                };
                var service = new PrintDataService { ThreadFactory = new ThreadFactory() };
                // Every field the service offers is one the part fills, so no item keeps its design text.
                foreach (var field in service.GetDataBindingInfo())
                    label.Items.Add(new TextItem(1, 45, 80, 5, "design") { DataField = field });

                service.PrintLabel(label, new PrinterSettings { PrinterName = "Zebra" }, 2, PrintOrientation.Portrait);

                // The caller's label is unbound at once; the job prints its own copy on a worker thread.
                Assert.Null(label.DataSource);
                var files = new string[0];
                // The job runs on another thread, so the test polls for up to 100 × 50 ms, or 5
                // seconds, until its single file appears.
                for (int i = 0; i < 100 && files.Length == 0; i++)
                {
                    files = Directory.Exists(output) ? Directory.GetFiles(output) : files;
                    Thread.Sleep(50);
                }
                var text = File.ReadAllText(Assert.Single(files));
                Assert.Contains("Printer: Zebra", text);
                Assert.Contains("Copies: 2", text);
                Assert.Contains("Labels: 2", text);
                Assert.Contains("\"Door\"", text);
                Assert.Contains("\"Groesse\"", text);
                Assert.Contains("\"Lid\"", text);
                Assert.Contains("\"Edge note\"", text);
                Assert.DoesNotContain("\"design\"", text);
                // No field may print a string array's type name in place of its text.
                Assert.DoesNotContain("System.String[]", text);
            }
            finally
            {
                Environment.SetEnvironmentVariable(WindowsPrintJob.OutputFolderVariable, null);
            }
        }
    }
}
