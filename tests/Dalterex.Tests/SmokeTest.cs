using System.Data.SQLite;
using Xunit;
namespace Dalterex.Tests {
    public class SmokeTest {
        [Fact] public void Opens() {
            using (var c = new SQLiteConnection("Data Source=:memory:")) { c.Open(); var cmd = c.CreateCommand(); cmd.CommandText="select 1"; Assert.Equal(1L, cmd.ExecuteScalar()); }
        }
    }
}
