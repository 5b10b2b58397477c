/*
 * Carries one document's identifying values and flags as settable properties with no checks or
 * behaviour of its own. One constructor takes only the object and document GUIDs, both allowed
 * null, and defaults everything else; the other assigns every value from its parameters in order.
 */
namespace Velrinex.Client;
public class 
Document
{
																		/// <summary>
																		/// Defaults: number null, position 0, all three flags
																		/// false.
																		/// </summary>
																		public
Document(string? objectGUID,string? documentGUID)	{
														this.ObjectGUID=objectGUID;
														this.DocumentGUID=documentGUID;
														this.DocumentNumber=null;
														this.Position=0;
														this.IsOrder=false;
														this.CriticalChange=false;
														this.NoChangeAllowed=false;
													}
																		/// <summary>
																		/// A card whose values are all known: each value
																		/// goes to the property of the same place.
																		/// </summary>
																		public
Document(string? objectGUID,string? documentGUID,string? documentNumber,int position,bool isOrder,bool criticalChange,bool noChangeAllowed)	{
														this.ObjectGUID=objectGUID;
														this.DocumentGUID=documentGUID;
														this.DocumentNumber=documentNumber;
														this.Position=position;
														this.IsOrder=isOrder;
														this.CriticalChange=criticalChange;
														this.NoChangeAllowed=noChangeAllowed;
													}
																		public
string? ObjectGUID	{																get;
													set;
					}
																		public
string? DocumentGUID{																get;
													set;
					}
																		public
string? DocumentNumber
					{																get;
													set;
					}
																		/// <summary>
																		/// No range is enforced, so negative values are
																		/// accepted as given.
																		/// </summary>
																		public
int Position		{																get;
													set;
					}
																		public
bool IsOrder		{																get;
													set;
					}
																		public
bool CriticalChange	{																get;
													set;
					}
																		/// <summary>
																		/// Stored only; nothing in this class reads or
																		/// enforces it.
																		/// </summary>
																		public
bool NoChangeAllowed{																get;
													set;
					}
}
