/*
 * Backs a form that either creates a screen record or edits an existing one, depending on whether
 * a DTO is passed to the constructor. Name and ButtonName must be non-blank to enable the save
 * command, and after their first change they also drive per-field error flags. IsLoading blocks
 * saving while a request runs. Saving trims the inputs, sends an update or create command through
 * the mediator and then calls onSaved; any exception raised there is shown as ErrorMessage
 * instead.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Screens.CreateScreen;
using SisInventarios.Application.UseCases.Screens.UpdateScreen;

namespace SisInventarios.WPF.ViewModels.Screens;

public partial class ScreenFormViewModel : ObservableObject
{
	private readonly IScopedMediator _mediator;
	private readonly Guid? _editId;
	private readonly Action<bool> _onSaved;
	private readonly Action _onCancelled;

	/// <summary>
	/// These stay false until a field's first change, so an empty new form shows no errors. The
	/// constructor writes the backing fields directly, which skips the change hooks, so prefilled
	/// values do not mark fields as touched.
	/// </summary>
	private bool _nameTouched;
	private bool _buttonNameTouched;

	public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
	public bool IsNotLoading => !IsLoading;
	public bool IsEditing => _editId.HasValue;
	public string Title => IsEditing ? "Editar pantalla" : "Nueva pantalla";
	/// <summary>
	/// This is the save command's CanExecute check. A name of "   " counts as blank and keeps
	/// saving disabled.
	/// </summary>
	public bool CanSave =>
		!string.IsNullOrWhiteSpace(Name) &&
		!string.IsNullOrWhiteSpace(ButtonName) &&
		!IsLoading;
	public bool ShowNameError       => _nameTouched       && string.IsNullOrWhiteSpace(Name);
	public bool ShowButtonNameError => _buttonNameTouched && string.IsNullOrWhiteSpace(ButtonName);

	[ObservableProperty]
	[NotifyCanExecuteChangedFor(nameof(SaveCommand))]
	[NotifyPropertyChangedFor(nameof(CanSave))]
	private string _name = string.Empty;

	[ObservableProperty]
	private string _description = string.Empty;

	[ObservableProperty]
	[NotifyCanExecuteChangedFor(nameof(SaveCommand))]
	[NotifyPropertyChangedFor(nameof(CanSave))]
	private string _buttonName = string.Empty;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(HasErrorMessage))]
	private string _errorMessage = string.Empty;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(IsNotLoading))]
	[NotifyCanExecuteChangedFor(nameof(SaveCommand))]
	[NotifyPropertyChangedFor(nameof(CanSave))]
	private bool _isLoading;

	public ScreenFormViewModel(
		IScopedMediator mediator,
		ScreenDto? existing,
		Action<bool> onSaved,
		Action onCancelled)
	{
		_mediator = mediator;
		_onSaved = onSaved;
		_onCancelled = onCancelled;

		if (existing is not null)
		{
			// This is the only place _editId is set. Its presence makes IsEditing true, which
			// picks the update command over the create command.
			_editId = existing.Id;
			_name = existing.Name;
			_description = existing.Description ?? string.Empty;
			_buttonName = existing.ButtonName;
		}
	}

	[RelayCommand(CanExecute = nameof(CanSave))]
	private async Task SaveAsync()
	{
		IsLoading = true;
		ErrorMessage = string.Empty;

		try
		{
			// A blank description is sent as null rather than "". For example, "  Main  " is sent
			// as "Main".
			var description = string.IsNullOrWhiteSpace(Description) ? null : Description.Trim();
			if (IsEditing)
				await _mediator.Send(new UpdateScreenCommand(_editId!.Value, Name.Trim(), description, ButtonName.Trim()));
			else
				await _mediator.Send(new CreateScreenCommand(Name.Trim(), description, ButtonName.Trim()));

			// Passes true after an update and false after a create.
			_onSaved(IsEditing);
		}
		catch (Exception ex)
		{
			ErrorMessage = ex.Message;
		}
		finally
		{
			// Resetting here re-enables the command even after a failure.
			IsLoading = false;
		}
	}

	[RelayCommand]
	private void Cancel() => _onCancelled();

	partial void OnNameChanged(string value)
	{
		// Runs only when the value actually changes, so setting the same text again does not mark
		// the field as touched.
		_nameTouched = true;
		OnPropertyChanged(nameof(ShowNameError));
	}

	partial void OnButtonNameChanged(string value)
	{
		_buttonNameTouched = true;
		OnPropertyChanged(nameof(ShowButtonNameError));
	}
}
