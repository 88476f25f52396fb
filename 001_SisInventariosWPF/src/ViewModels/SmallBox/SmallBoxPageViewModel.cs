/*
 * Lists the current business's branch offices that have a SmallBoxId and opens an editor for one
 * of them. Loading runs on navigation. It keeps only the user's assigned branches unless the user
 * is a sysadmin, and opens the editor directly when exactly one branch remains. IsEditing switches
 * between the selector and editor views. A save reported by the editor replaces that branch's
 * entry with its new balance. Cancelling clears the editor and reloads the list.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.WPF.ViewModels.BranchOffices;
using System.Collections.ObjectModel;

namespace SisInventarios.WPF.ViewModels.SmallBox;

public partial class SmallBoxPageViewModel : ObservableObject, INavigationTarget
{
	private readonly IScopedMediator _mediator;
	private readonly ICurrentUserService _currentUser;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(IsSelectorVisible))]
	[NotifyPropertyChangedFor(nameof(IsEditorVisible))]
	private bool _isEditing;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(IsNotLoading))]
	private bool _isLoading;

	[ObservableProperty]
	private SmallBoxEditViewModel? _editViewModel;

	public ObservableCollection<BranchOfficeDto> Branches { get; } = new ObservableCollection<BranchOfficeDto>();

	public bool IsSelectorVisible => !IsEditing;

	public bool IsEditorVisible => IsEditing;

	public bool IsNotLoading => !IsLoading;

	public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

	/// <summary>
	/// This is computed on every read and raises no change notification of its own.
	/// </summary>
	public bool CanOperate =>
		_currentUser.IsSysAdmin ||
		_currentUser.HasAction("btn_guardar", "Caja Chica");

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(HasErrorMessage))]
	private string _errorMessage = string.Empty;

	public SmallBoxPageViewModel(IScopedMediator mediator, ICurrentUserService currentUser)
	{
		_mediator = mediator;
		_currentUser = currentUser;
	}

	[RelayCommand]
	private async Task LoadAsync()
	{
		// Without a business id nothing is fetched and Branches keeps its previous contents.
		if (!_currentUser.BusinessId.HasValue) return;

		IsLoading = true;
		ErrorMessage = string.Empty;

		try
		{
			var all = await _mediator.Send(new GetAllBranchOfficesQuery(_currentUser.BusinessId.Value));

			// For non-admins, a branch is kept only if its Id is in BranchOfficeIds.
			var branches = _currentUser.IsSysAdmin
				? all
				: all.Where(b => _currentUser.BranchOfficeIds.Contains(b.Id)).ToList();

			// Clearing first prevents duplicates when the list is reloaded after a cancel.
			Branches.Clear();
			foreach (var b in branches.Where(b => b.SmallBoxId.HasValue))
				Branches.Add(b);

			// Si solo hay una sede, cargarla directamente
			if (Branches.Count == 1)
				OpenEditor(Branches[0]);
		}
		catch (Exception ex)
		{
			// Shows the inner exception's message when there is one.
			ErrorMessage = ex.InnerException?.Message ?? ex.Message;
		}
		finally
		{
			IsLoading = false;
		}
	}

	[RelayCommand]
	private void SelectBranch(BranchOfficeDto branch) => OpenEditor(branch);

	private void OpenEditor(BranchOfficeDto branch)
	{
		// Branches without a SmallBoxId have nothing to edit.
		if (!branch.SmallBoxId.HasValue) return;

		EditViewModel = new SmallBoxEditViewModel(
			_mediator,
			_currentUser,
			branch.Name,
			smallBoxId: branch.SmallBoxId.Value,
			currentBalance: branch.SmallBoxAmount ?? 0,
			onSaved: newBalance => OnEditorSaved(branch, newBalance),
			onCancelled: OnEditorCancelled);

		IsEditing = true;
	}

	private void OnEditorSaved(BranchOfficeDto branch, decimal newBalance)
	{
		// IndexOf compares records by value. The matching entry is replaced by a copy carrying the
		// new balance, so the list raises a change for the view. The editor stays open. If no
		// equal entry is found, the list is left unchanged.
		var idx = Branches.IndexOf(branch);
		if (idx >= 0)
			Branches[idx] = branch with { SmallBoxAmount = newBalance };
	}

	private void OnEditorCancelled()
	{
		// After a reload that finds exactly one branch, the editor opens again at once.
		IsEditing = false;
		EditViewModel = null;

		// Recargar la lista desde el backend (datos frescos)
		LoadAsync();
	}

	public void OnNavigatedTo()
	{
		// Goes through the generated command so that loading follows the same path as a command
		// invocation.
		LoadCommand.ExecuteAsync(null);
	}
}
