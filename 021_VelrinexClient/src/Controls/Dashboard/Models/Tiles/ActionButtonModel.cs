/*
 * Sets TileType in its Initialization override to mark a tile as an action button, adding no data
 * of its own.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using System;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
	public class ActionButtonModel : TileModel
	{
		public ActionButtonModel() { }

		public ActionButtonModel(TileModel model) : base(model)
		{
		}

		protected override void Initialization()
		{
			TileType = Enumerables.TileType.ActionButton;
		}
	}
}
