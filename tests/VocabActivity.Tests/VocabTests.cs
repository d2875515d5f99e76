using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VocabActivity;
using VocabActivity.Common;
using Xunit;

// No StudyLocalization.resources stands beside the test runner, so the forms show their built-in
// English texts.
public class VocabTests
{
    static TestInfo Furniture()
    {
        var info = new TestInfo(7) { Name = "Furniture", Instructions = "Translate into German." };
        info.Words.Add(new TestEntry { id = 1, Vocab = "chair", Answers = new[] { "Stuhl", "Sessel" } });
        info.Words.Add(new TestEntry { id = 2, Vocab = "table", Answers = new[] { "Tisch" } });
        info.Words.Add(new TestEntry { id = 3, Vocab = "bed", Answers = new[] { "Bett" } });
        return info;
    }

    static DataGridView Grid(Control form, string name) => (DataGridView)form.Controls.Find(name, true).Single();

    [Fact]
    public void SavedTestLoadsBackAsANewTest()
    {
        TestInfo info = Furniture();
        info.Time = TimeSpan.FromSeconds(90);
        info.Random = 2;
        string file = Path.GetTempFileName();
        try
        {
            Storing.Save(file, info);
            TestInfo first = Storing.Load(file), second = Storing.Load(file);

            Assert.Equal("Furniture", first.Name);
            Assert.Equal("Translate into German.", first.Instructions.TrimEnd());
            Assert.Equal(TimeSpan.FromSeconds(90), first.Time);
            Assert.Equal(2, first.Random);
            Assert.Equal(new[] { "chair", "table", "bed" }, first.Words.Select(w => w.Vocab));
            Assert.Equal(new[] { "Stuhl", "Sessel" }, first.Words[0].Answers);
            Assert.Equal(new[] { 1, 2, 3 }, first.Words.Select(w => w.id));
            // Teacher and students tell tests apart by id, so each load is a test of its own.
            Assert.NotEqual(first.Id, second.Id);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void PastedTabTextKeepsItsIdAndLeavesTheRestUnset()
    {
        TestInfo info = Storing.LoadFromTabString("@id=12\nhouse\tHaus, Gebaeude\ngarden\n");
        Assert.Equal(12, info.Id);
        Assert.Null(info.Name);
        Assert.Equal(TimeSpan.MinValue, info.Time);
        Assert.Equal(new[] { "Haus", "Gebaeude" }, info.Words[0].Answers);
        Assert.Empty(info.Words[1].Answers);

        // Saved and loaded again, the unset time stays unset.
        string file = Path.GetTempFileName();
        try
        {
            Storing.Save(file, info);
            TestInfo back = Storing.Load(file);
            Assert.Equal(TimeSpan.MinValue, back.Time);
            Assert.Equal(new[] { "house", "garden" }, back.Words.Select(w => w.Vocab));
        }
        finally
        {
            File.Delete(file);
        }
    }

    // The teacher sets the test as a byte[] state; the student reads it back.
    [Fact]
    public void TestCrossesAsBytesAndBack()
    {
        var back = (TestInfo)BinarySerialization.DeserializeObject(BinarySerialization.SerializeObject(Furniture()));
        Assert.Equal(7, back.Id);
        Assert.Equal(new[] { "Tisch" }, back.Words[1].Answers);
    }

    [Fact]
    public void AnswersTypedIntoTheTesterAreScoredInTheResults()
    {
        TestInfo info = Furniture();
        TestResult result;
        var tester = new TesterForm();
        tester.SetTestInfo(info);
        tester.Show();
        DataGridView words = Grid(tester, "listWords");
        words.Rows[0].Cells[2].Value = "Sessel";
        words.Rows[1].Cells[2].Value = "Tisch";
        words.Rows[2].Cells[2].Value = "Bed";
        Assert.Null(tester.GetTestResult());
        tester.Close();
        result = tester.GetTestResult();
        Assert.Equal(7, result.Id);
        Assert.Equal(new[] { "Sessel", "Tisch", "Bed" }, result.Words.Select(w => w.Answer));

        using (var view = new ResultsForm(info, false))
        {
            view.StudentCount = 2;
            view.AddTestResult(null, result);
            DataGridViewRow row = Grid(view, "listResults").Rows.Cast<DataGridViewRow>().Single();
            Assert.Equal("2/3", row.Cells[1].Value);
            Assert.Equal(new[] { Colors.LightGreen, Colors.LightGreen, Colors.LightRed },
                row.Cells.Cast<DataGridViewCell>().Skip(2).Select(c => c.Style.BackColor));
            Assert.Equal("1 of 2 students have handed in", view.Controls["labelCount"].Text);
        }
    }

    [Fact]
    public void OnlyAGivenAnswerOrTheTeachersMarkCounts()
    {
        TestEntry Entry(string answer, bool marked = false) =>
            new TestEntry { Answers = new[] { "Stuhl", "" }, Answer = answer, TeacherMarked = marked };
        Assert.True(ResultsForm.IsCorrect(Entry("Stuhl ")));
        Assert.False(ResultsForm.IsCorrect(Entry("stuhl")));
        Assert.False(ResultsForm.IsCorrect(Entry("")));
        Assert.True(ResultsForm.IsCorrect(Entry("Sessel", true)));
    }

    // The teacher side keeps one results form per test: it closes it and later shows it again.
    [Fact]
    public void ClosedResultsFormCanBeShownAgain()
    {
        using (var view = new ResultsForm(Furniture(), false))
        {
            view.Show();
            view.Close();
            Assert.False(view.Visible);
            view.Show();
            Assert.True(view.Visible);
        }
    }
}
