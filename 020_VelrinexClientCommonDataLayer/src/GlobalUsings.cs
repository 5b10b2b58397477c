global using System;
global using System.Collections;
global using System.Collections.Generic;
global using System.ComponentModel.Design;
global using System.Diagnostics;
global using System.Reflection;
global using System.Text;
global using System.Threading.Tasks;

global using Velrinex.Client.Common.DataLayer;
global using Velrinex.Client.Common.PluginAttribute;
global using Velrinex.Client.Common.IO;
global using Velrinex.Client.Common.Utils.Types;
global using Velrinex.Database;
global using Velrinex.Types;

global using BigInt = System.Int32;
