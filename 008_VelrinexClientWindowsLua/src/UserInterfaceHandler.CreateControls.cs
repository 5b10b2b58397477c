/*
 * Builds the WPF controls that Lua scripts ask for through the IUserInterface contract, and wraps
 * each one in a Lua-facing class tied to the calling engine. Several creators build their control
 * inside UiInvoke, which runs synchronously on the application dispatcher, and hand the result out
 * through a captured local. The grid creators turn Lua tables of field names, column widths,
 * filters and alignments into a DbGridListViewModel. The data-backed grid select also gets a
 * database handler before its view model is set.
 */
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.Lua.Controls;
using Velrinex.Database;
using NLua;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Velrinex.Client.Windows.Lua
{
	public partial class UserInterfaceHandler : IUserInterface
	{
		public virtual IGridSelect CreateGridSelect(ILuaEngine engine, string databaseName, object filter)
		{
			// The filter table is joined with AND by ProcessConjunctions to form the grid's
			// filter.
			var _filter = new VelrinexLuaTable(filter as LuaTable);
			var ret = new LuaGridSelect(engine);
			ret.InitializeHandler(Database.Velrinex.Client.DatabaseHandlerFactory.CreateHandlerforLua(Database.Velrinex.Client.DatabaseHandlerTypes.DEVEXPRESS));
			ret.DbGridListViewModel = new ControlsV2.Grid.ViewModel.DbGridListViewModel()
			{
				Filter = LuaMethods.ProcessConjunctions(Velrinex.Types.eFieldConjunction.AND, _filter),
				DatabaseObjectName = databaseName,
			};
			return ret;
		}
	
		public virtual IGridSelect CreateGridSelect(ILuaEngine engine, string databaseName, object filter, object columnWidths, object fields)
		{
			var _fields = new cFieldNames();
			_fields.AddRange(LuaMethods.TableToStrings(new VelrinexLuaTable(fields as LuaTable)));
	
			int i = 0;
			// Widths are matched to fields by position: i grows once per field, so the n-th field
			// takes the "Width" entry of the n-th value in columnWidths. For example, fields
			// {"Name","Qty"} with widths {{Width=120},{Width=60}} give Name→120 and Qty→60.
			// ToDictionary throws if a field name repeats.
			var _columnWidths = _fields.ToDictionary(f => f, f => (double)((columnWidths as LuaTable).Values.Cast<object>().ElementAt(i++) as LuaTable)["Width"]);
			var ret = new LuaGridSelect(engine);
			ret.InitializeHandler(Database.Velrinex.Client.DatabaseHandlerFactory.CreateHandlerforLua(Database.Velrinex.Client.DatabaseHandlerTypes.DEVEXPRESS));
			ret.DbGridListViewModel = new ControlsV2.Grid.ViewModel.DbGridListViewModel()
			{
				DatabaseObjectName = databaseName,
				Filter = filter != null ? LuaMethods.ProcessConjunctions(Velrinex.Types.eFieldConjunction.AND, new VelrinexLuaTable(filter as LuaTable)) : null,
				FieldNames = _fields,
				ColumnsWidth = _columnWidths,
			};
			return ret;
		}
	
		public virtual IImageView CreateImageView(ILuaEngine engine, string base64EncodedString)
		{
			var ret = new LuaImageView(engine);
			ret.ImageSource = base64EncodedString;
			return ret;
		}
	
		public virtual IImageView CreateImageView(ILuaEngine engine)
		{
			// The named argument picks the string overload, so the view starts with a null image
			// source.
			return CreateImageView(engine, base64EncodedString: null);
		}
	
		public virtual ILabel CreateLabel(ILuaEngine engine)
		{
			return CreateLabel(engine, string.Empty);
		}

		public virtual ILabel CreateLabel(ILuaEngine engine, string text)
		{
			ILabel ret = null;

			// The local function writes to the captured ret. Because the dispatcher call is
			// synchronous, ret is already set when UiInvoke returns.
			void createLabel()
			{
				ret = new LuaLabel(engine)
				{
					Text = text
				};
			}

			UiInvoke(createLabel);

			return ret;
		}

		public virtual IListBox CreateListBox(ILuaEngine engine)
		{
			IListBox ret = null;

			void createListBox()
			{
				ret = new LuaListBox(engine);
			}

			UiInvoke(createListBox);

			return ret;
		}

		public virtual IMultiLine CreateMultiLine(ILuaEngine engine)
		{
			IMultiLine ret = null;
			UiInvoke(() =>
			{
				ret = new LuaMultiLine(engine);
			});
			return ret;

		}
	
		public virtual INumberField CreateNumberField(ILuaEngine engine, bool thousandSeparatorEnabled, LuaNumberType numberType, int decimalPlaces, int maxLength = 20)
		{
			INumberField ret = null;
			UiInvoke(() =>
			{
				ret = new LuaNumberField(engine)
				{
					ThousandSeparatorEnabled = thousandSeparatorEnabled,
					LuaNumberType = numberType,
					DecimalPlaces = decimalPlaces,
					MaxLength = maxLength,
				};
			});
			return ret;
		}

		public void UiInvoke(Action action)
		{
			// Dispatcher.Invoke blocks the caller until the action has run on the UI thread, and
			// it passes on any exception the action throws.
			Application.Current.Dispatcher.Invoke(action);
		}

		public virtual IScrollView CreateScrollView(ILuaEngine engine)
		{
			return new LuaScrollView(engine);
		}

		public virtual IStackLayout CreateStackLayout(ILuaEngine engine)
		{
			IStackLayout ret = null;

			void createStackLayout()
			{
				ret = new LuaStackLayout(engine);
			}

			UiInvoke(createStackLayout);

			return ret;
		}

		public virtual IGridLayout CreateGridLayout(ILuaEngine engine, int rows)
		{
			IGridLayout ret = null;

			void createGridLayout()
			{
				ret = new LuaGridLayout(engine, rows);
			}

			UiInvoke(createGridLayout);

			return ret;
		}

		public virtual IGrid CreateStaticGrid(ILuaEngine engine, object columnWidths, object fields)
		{
			// Passing null alignments means no per-column alignment dictionary is built, and
			// textWrap keeps its false default.
			return CreateStaticGrid(engine, columnWidths, fields, null);
		}

		public virtual IGrid CreateStaticGrid(ILuaEngine engine, object columnWidths, object fields, object horizontalAlignments, bool textWrap = false)
		{
			var LsFields = new cFieldNames();
			LsFields.AddRange(LuaMethods.TableToStrings(new VelrinexLuaTable(fields as LuaTable)));

			Dictionary<string, HorizontalAlignment> _horizontalAlignments = null;
            
			if (horizontalAlignments != null)
			{
			// Each field looks up its own key in the alignments table and parses the text as a
			// HorizontalAlignment name. A value that does not parse, such as "Middle", falls back
			// to Center.
			_horizontalAlignments = LsFields.ToDictionary(h => h, h => (Enum.TryParse((horizontalAlignments as LuaTable)[h].ToString(), out HorizontalAlignment _h)? _h : HorizontalAlignment.Center));
			}

			int i = 0;
			// The widths are paired with fields by position, the same way as in CreateGridSelect.
			var LdFields = LsFields.ToDictionary(f => f, f => (double)((columnWidths as LuaTable).Values.Cast<object>().ElementAt(i++) as LuaTable)["Width"]);

			var ret = new LuaGrid(engine, true);
			ret.TextWrap = textWrap;
			// This grid gets no database handler, no database object name and no filter; only the
			// columns are set.
			ret.DbGridListViewModel = new ControlsV2.Grid.ViewModel.DbGridListViewModel()
			{
				ColumnsWidth = LdFields,
				FieldNames = LsFields,
				HorizontalAlignments = _horizontalAlignments
			};
			return ret;
		}
	
		public virtual ITextField CreateTextField(ILuaEngine engine)
		{
			ITextField ret = null;
			UiInvoke(() =>
			{
				ret = new LuaTextField(engine);
			});
			return ret;
		}

		public virtual ITimePicker CreateTimePicker(ILuaEngine engine)
		{
			// The time picker is the date-time picker with its ControlType set to TimeSpan.
			return new LuaVelrinexDateTimePicker(engine)
			{
				ControlType = Types.eControlType.TimeSpan
			};
		}

		[Obsolete("This function is obsolete and it will be removed in a future release. Use ShowLoadingIndicator instead.")]
		public void EndLoading()
		{
			// The loading indicator StartLoading showed is hidden through the main window's own
			// interface.
			(Application.Current.MainWindow as Velrinex.Client.Windows.Controls.Desktop.IMainWindowV2)?.HideLoadingWindow();
		}

		public void Error(string title, string message)
		{
			// The message is shown on the dispatcher with a single OK button and the error icon.
			UiInvoke(() => { VelrinexMessageBox.Show(message, MessageBoxButton.OK, MessageBoxImage.Error, null, true); });
		}
	}
}
