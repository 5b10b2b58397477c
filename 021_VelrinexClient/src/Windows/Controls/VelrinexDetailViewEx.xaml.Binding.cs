using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx
{
}
