// Replaces the unpublished GallaTor framework: the versions the databases are at.
namespace GallaTor.Data
{
	/// <summary>
	/// The version each database is at, by its id; a database that is absent is at 0.
	/// </summary>
	public class VersionDbDictionary : Dictionary<Enum, int>
	{
	}
}
