// Replaces the unpublished GallaTor framework: the store of connection strings.
using Microsoft.Data.SqlClient;

namespace GallaTor.Core
{
	/// <summary>
	/// The connection string of each database, by its id.
	/// </summary>
	public class DBStore : Dictionary<Enum, string>
	{
		/// <summary>
		/// The name of the database (Initial Catalog) that the id's connection string opens.
		/// </summary>
		public string DatabaseName(Enum dbId)
		{
			return new SqlConnectionStringBuilder(this[dbId]).InitialCatalog;
		}
	}
}
