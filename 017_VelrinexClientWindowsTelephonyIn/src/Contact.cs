/*
 * Builds a multi-line caller description from three optional data tables (contact person, company
 * and city), using only the first row of each. The first line joins the person's name parts with
 * spaces, the second is the company name, and the third is the address and city joined by ", ".
 * Blank parts are skipped, so no empty lines appear. CreateEmpty gives an instance with no tables,
 * for which IsEmpty is true and the description is "". Exceptions are logged, and an empty string
 * is returned for that field or for the whole text.
 */
using System;
using System.Text;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.TelephonyIntegration;

public class Contact
{
	private readonly IServerConnectorDataTable _contact;
	private readonly IServerConnectorDataTable _contactPerson;
	private readonly IServerConnectorDataTable _city;

	public Contact(IServerConnectorDataTable contact, IServerConnectorDataTable contactPerson,
		IServerConnectorDataTable city)
	{
		_contact = contact;
		_contactPerson = contactPerson;
		_city = city;
	}

	private Contact() : this(null, null, null)
	{
	}

	public static Contact CreateEmpty() => new();

	public bool IsEmpty => _contact == null;

	public string GetCallerInformations()
	{
		try
		{
			var sb = new StringBuilder();
			var contactPersonRow = GetFirstRow(_contactPerson);
			var companyRow = GetFirstRow(_contact);
			var cityRow = GetFirstRow(_city);
			AppendWithNewLineIfExists(sb, GetContact(contactPersonRow));
			AppendWithNewLineIfExists(sb, GetCompany(companyRow));
			AppendWithNewLineIfExists(sb, GetAdress(contactPersonRow, cityRow));
			return sb.ToString();
		}
		catch (Exception e)
		{
			Log.Error(this, "Fehler", e, nameof(GetCallerInformations));
		}

		return string.Empty;
	}

	/// <summary>
	/// A null or empty table gives a null row, which GetSafeRowValue turns into "".
	/// </summary>
	private IDataRow GetFirstRow(IServerConnectorDataTable table)
	{
		if (table == null || table.RowCount == 0)
		{
			return null;
		}

		return table.Rows[0];
	}

	private void AppendWithNewLineIfExists(StringBuilder builder, string val)
	{
		if (string.IsNullOrWhiteSpace(val))
		{
			return;
		}

		// A newline is added only between entries, never at the start.
		if (builder.Length > 0)
		{
			builder.Append(Environment.NewLine);
		}

		builder.Append(val);
	}

	private string GetContact(IDataRow row)
	{
		var sb = new StringBuilder();
		AppendIfExists(sb, GetSafeRowValue(row, "Addition"));
		AppendIfExists(sb, GetSafeRowValue(row, "Title"));
		AppendIfExists(sb, GetSafeRowValue(row, "FirstName"));
		AppendIfExists(sb, GetSafeRowValue(row, "LastName"));
		return sb.ToString();
	}

	private void AppendIfExists(StringBuilder builder, string val)
	{
		if (string.IsNullOrWhiteSpace(val))
		{
			return;
		}

		if (builder.Length > 0)
		{
			builder.Append(" ");
		}

		builder.Append(val);
	}

	private string GetCompany(IDataRow row)
	{
		return GetSafeRowValue(row, "CompanyName");
	}

	private string GetAdress(IDataRow contact, IDataRow city)
	{
		var adress = GetSafeRowValue(contact, "Adress");
		var cName = GetSafeRowValue(city, "Name");
		// For example, "Main St 1" and "Graz" give "Main St 1, Graz", a city alone gives "Graz",
		// and neither gives the city value, which is blank.
		if (!string.IsNullOrWhiteSpace(adress) && !string.IsNullOrWhiteSpace(cName))
		{
			return adress + ", " + cName;
		}

		if (string.IsNullOrWhiteSpace(adress))
		{
			return cName;
		}

		return adress;
	}

	/// <summary>
	/// Virtual so that subclasses can change how a field is read. Any exception from the lookup or
	/// from ToString is logged and becomes an empty string.
	/// </summary>
	protected virtual string GetSafeRowValue(IDataRow row, string field)
	{
		try
		{
			if (row == null)
			{
				return string.Empty;
			}

			return row[field].ToString();
		}
		catch (Exception e)
		{
			Log.Error(this, "Fehler field " + field, e, nameof(GetSafeRowValue));
		}

		return string.Empty;
	}
}
