// Stand-in for the Soomla SDK core (namespace Soomla): the entity base that store items derive from.
// src/StoreManager.cs imports this namespace; the store types themselves are in Soomla.Store.

namespace Soomla
{
	/// <summary>
	/// What every Soomla entity carries: ID, name and description.
	/// </summary>
	public abstract class SoomlaEntity
	{
		public string ID;
		public string Name;
		public string Description;

		protected SoomlaEntity(string name, string description, string id)
		{
			Name = name;
			Description = description;
			ID = id;
		}
	}
}
