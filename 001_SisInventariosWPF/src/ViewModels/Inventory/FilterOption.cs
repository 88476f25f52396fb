/*
 * Immutable pair of an optional Guid and a display name.
 */
using System;

namespace SisInventarios.WPF.ViewModels.Inventory;

public record FilterOption(Guid? Id, string Name);
