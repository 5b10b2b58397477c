/*
 * Queryable tile for a contact person that keeps an object GUID string, written to JSON under the
 * key OG. Opt-in serialization sends only marked members to JSON.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Newtonsoft.Json;
using System;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ContactPersonModel : QueryableTileModel
	{
		private string objectGuid;
		[JsonProperty("OG")]
		public string ObjectGuid { get => objectGuid; set => objectGuid = value; }

		public ContactPersonModel() : base() { }

		public ContactPersonModel(TileModel model) : base(model)
		{
			// Copying from any other tile kind leaves ObjectGuid unset.
			if (model is ContactPersonModel tmodel)
			{
				ObjectGuid = tmodel.ObjectGuid;
			}
		}

		protected override void Initialization()
		{
			TileType = Enumerables.TileType.ContactPerson;
		}
	}
}
