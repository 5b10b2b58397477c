namespace Velrinex.Client.Windows.Controls;
