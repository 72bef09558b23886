/*
 * Drives the scale setup form, which edits copies of the scale and model depots it is given.
 * Deleting, copying and renaming happen in form.ScalesDepot and form.ScaleModelsDepot, while the
 * caller's depot stays as it was. Confirmation and warning boxes raised by a button are answered
 * through Fixtures.AnswerDialogs, whose logged captions show which box appeared. A model or
 * protocol still named by a scale, matched without regard to case, cannot be deleted.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Seagull.Scales.Configuration.Tests
{
	public class ScaleSetupFormTests
	{
		[Fact]
		public void DeletingAScaleAsksFirstAndWorksOnACopyOfTheDepot()
		{
			var scales = Fixtures.Scales();
			using (var form = new ScaleSetupForm("Line 1", scales, Fixtures.Models()))
			{
				form.Show();
				Fixtures.Pump();
				Assert.Equal("Line 1", form.SelectedScaleName);
				// Only user-defined models and protocols get their own tabs.
				var tabs = Fixtures.Find<TabControl>(form, "scaleSetupTabControl");
				Assert.Equal(new[] { "installedScalesTabPage", "userDefinedModelsTabPage", "userDefinedProtocolsTabPage" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Name));
				Assert.Equal(new object[] { "Bench" }, Fixtures.Find<ListBox>(form, "userDefinedModelsListBox").Items.Cast<ScaleModel>().Select(m => m.Name));

				// Answering No keeps the scale. Answering Yes removes it from the form's copy,
				// while the caller's depot still holds it.
				var log = Fixtures.AnswerDialogs(() => Fixtures.Find<Button>(form, "deleteButton").PerformClick(), f => DialogResult.No);
				Assert.Single(form.ScalesDepot.Scales);

				log = Fixtures.AnswerDialogs(() => Fixtures.Find<Button>(form, "deleteButton").PerformClick(), f => DialogResult.Yes);
				Assert.Equal("Delete Scale", log.Single());
				Assert.Empty(form.ScalesDepot.Scales);
				Assert.Single(scales.Scales);
			}
		}

		[Fact]
		public void CopyingAScaleNamesTheCopyAndKeepsItOnOk()
		{
			var scales = Fixtures.Scales();
			scales.Scales.Add(new ScaleDefinition { ScaleName = "Copy of Line 1", ScaleModel = "Acme 100", ProtocolName = "Standard" });
			using (var form = new ScaleSetupForm("Line 1", scales, Fixtures.Models()))
			{
				form.Show();
				Fixtures.Pump();
				Fixtures.Find<ListBox>(form, "scaleListBox").SelectedItem = form.ScalesDepot.FindScale("Line 1");

				// The properties dialog that opens on the copy is accepted from inside the answer
				// by pressing its OK button.
				var log = Fixtures.AnswerDialogs(() => Fixtures.Find<Button>(form, "copyScaleButton").PerformClick(),
					properties => { Fixtures.Find<Button>(properties, "okButton").PerformClick(); return null; });

				// "Copy of Line 1" is taken, so the copy is numbered; the properties dialog opens on it.
				Assert.Equal("Copy (2) of Line 1 Properties", log.Single());
				Assert.Equal("Copy (2) of Line 1", form.SelectedScaleName);
				Assert.Equal(3, form.ScalesDepot.Scales.Count);
				Assert.Equal("scale1", ((TcpPortSettings)form.ScalesDepot.FindScale("copy (2) OF line 1").PortSettings).HostNameOrIpAddress);
			}
		}

		[Fact]
		public void ModelsAndProtocolsInUseCannotBeDeleted()
		{
			var scales = Fixtures.Scales();
			// The model and protocol are spelled in a different case from the depot's Bench, so
			// the in-use check must ignore case to catch them.
			scales.Scales.Add(new ScaleDefinition { ScaleName = "Bench scale", ScaleModel = "BENCH", ProtocolName = "bench" });
			using (var form = new ScaleSetupForm("Line 1", scales, Fixtures.Models()))
			{
				form.Show();
				Fixtures.Pump();
				Fixtures.Find<ListBox>(form, "userDefinedModelsListBox").SelectedIndex = 0;
				Fixtures.Find<ListBox>(form, "userDefinedProtocolsListBox").SelectedIndex = 0;

				var tabs = Fixtures.Find<TabControl>(form, "scaleSetupTabControl");
				// Each tab is selected before its delete button is pressed, and each refusal box
				// is answered with OK.
				var log = Fixtures.AnswerDialogs(() =>
				{
					tabs.SelectedIndex = 1;
					Fixtures.Find<Button>(form, "deleteUserDefinedModelsButton").PerformClick();
					tabs.SelectedIndex = 2;
					Fixtures.Find<Button>(form, "deleteUserDefinedProtocolButton").PerformClick();
				}, f => DialogResult.OK, f => DialogResult.OK);

				Assert.Equal(new[] { "Scale Model in Use", "Protocol in Use" }, log);
				Assert.True(form.ScaleModelsDepot.ModelsMap.ContainsKey("Bench"));
				Assert.True(form.ScaleModelsDepot.ScaleProtocolsMap.ContainsKey("Bench"));
			}
		}
	

		[Fact]
		public void EditingAUserModelRenamesItAndTheScalesUsingIt()
		{
			var scales = Fixtures.Scales();
			scales.Scales.Add(new ScaleDefinition { ScaleName = "Bench scale", ScaleModel = "Bench", ProtocolName = "Bench" });
			using (var form = new ScaleSetupForm("Line 1", scales, Fixtures.Models()))
			{
				form.Show();
				Fixtures.Pump();
				Fixtures.Find<TabControl>(form, "scaleSetupTabControl").SelectedIndex = 1;
				Fixtures.Find<ListBox>(form, "userDefinedModelsListBox").SelectedIndex = 0;

				// The model dialog is driven from its answer function. The first OK, with another
				// model's name, raises a duplicate box answered by the second function. The second
				// OK saves the new name.
				var log = Fixtures.AnswerDialogs(() => Fixtures.Find<Button>(form, "editUserDefinedModelsButton").PerformClick(),
					model =>
					{
						Assert.Equal("Bench", Fixtures.Find<TextBox>(model, "modelNameTextBox").Text);
						// Another model's name is refused before the new name is taken.
						Fixtures.Find<TextBox>(model, "modelNameTextBox").Text = "acme 100";
						Fixtures.Find<Button>(model, "okButton").PerformClick();
						Fixtures.Find<TextBox>(model, "modelNameTextBox").Text = "Bench 2";
						Fixtures.Find<Button>(model, "okButton").PerformClick();
						return null;
					},
					duplicate => DialogResult.OK);

				Assert.Equal(new[] { "Scale Model Properties", "Scale Model Properties" }, log);
				Assert.False(form.ScaleModelsDepot.ModelsMap.ContainsKey("Bench"));
				// The rename keeps the model's manufacturer and supported protocols.
				Assert.Equal("Workshop", form.ScaleModelsDepot.ModelsMap["Bench 2"].ManufacturerName);
				Assert.Equal(new[] { "Bench" }, form.ScaleModelsDepot.ModelsMap["Bench 2"].SupportedProtocols);
				// Scales using the model follow the new name in the form's copy only; the caller's
				// depot still says Bench.
				Assert.Equal("Bench 2", form.ScalesDepot.FindScale("Bench scale").ScaleModel);
				Assert.Equal("Bench", scales.FindScale("Bench scale").ScaleModel);
			}
		}
	}
}
