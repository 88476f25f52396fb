/*
 * Holds one immutable report entry: a name with its total, share as a percentage, and a color
 * string.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.WPF.Services;
using System.Windows.Threading;
using System.Windows;

namespace SisInventarios.WPF.ViewModels.Reports;

/// <summary>
/// As a record, two items with the same four values compare equal.
/// </summary>
public record PaymentBarItem(string Name, decimal Total, double Percentage, string Color);
