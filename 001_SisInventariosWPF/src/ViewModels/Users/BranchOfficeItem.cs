/*
 * Represents one branch office in a selectable list, with an identity and name fixed at creation
 * and an observable flag for whether it is assigned.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;

namespace SisInventarios.WPF.ViewModels.Users;

public sealed partial class BranchOfficeItem : ObservableObject
{
    public Guid Id { get; init; }
    public string Name { get; init; } = string.Empty;
    /// <summary>
    /// The generated IsAssigned property raises change notifications, so toggling it updates bound
    /// views; it starts as false.
    /// </summary>
    [ObservableProperty] private bool _isAssigned;
}
