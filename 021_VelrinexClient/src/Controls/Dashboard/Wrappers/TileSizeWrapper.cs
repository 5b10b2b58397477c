/*
 * Wraps a TileSize value, starting at 2x1, and renders it as a width-by-height label with no
 * localization. GetAvailableTileBackgrounds returns new wrappers for all nine sizes through the
 * implicit conversion. They are ordered by the first dimension, then the second.
 */
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
	public class TileSizeWrapper : EnumerableWrapper<TileSize>
	{
		public TileSizeWrapper()
		{
			this.Type = TileSize.Size2x1;
		}

		public static IEnumerable<TileSizeWrapper> GetAvailableTileBackgrounds() => new List<TileSizeWrapper>
		{
			TileSize.Size05x05,
			TileSize.Size1x1,
			TileSize.Size2x1,
			TileSize.Size2x2,
			TileSize.Size3x1,
			TileSize.Size3x2,
			TileSize.Size3x3,
			TileSize.Size4x3,
			TileSize.Size5x3
		};

		public override string ToString()
		{
			switch (this.Type)
			{
				case TileSize.Size1x1:
					return "1x1";
				case TileSize.Size2x1:
					return "2x1";
				case TileSize.Size2x2:
					return "2x2";
				case TileSize.Size3x1:
					return "3x1";
				case TileSize.Size3x2:
					return "3x2";
				case TileSize.Size3x3:
					return "3x3";
				case TileSize.Size4x3:
					return "4x3";
				case TileSize.Size5x3:
					return "5x3";
				case TileSize.Size05x05:
					// This is the only label with a decimal: Size05x05 gives "0.5x0.5" rather than
					// "05x05".
					return "0.5x0.5";
				default:
					// There is no fallback text, so a value outside the nine cases throws
					// ArgumentException.
					throw new ArgumentException();
			}
		}

		public static implicit operator TileSizeWrapper(TileSize type) => new TileSizeWrapper { Type = type };
	}
}
