/*
 * Holds the FluentValidation rules for creating a branch office: a business and a name are
 * required, and name, address and phone have length limits.
 */
using FluentValidation;

namespace SisInventarios.Application.UseCases.BranchOffices.CreateBranchOffice;

internal sealed class CreateBranchOfficeValidator : AbstractValidator<CreateBranchOfficeCommand>
{
    public CreateBranchOfficeValidator()
    {
        RuleFor(x => x.BusinessId)
            .NotEmpty().WithMessage("Debe seleccionar una empresa.");

        // NotEmpty rejects null, empty and whitespace-only names.
        RuleFor(x => x.Name)
            .NotEmpty().WithMessage("El nombre de la sucursal es obligatorio.")
            .MaximumLength(200).WithMessage("El nombre no puede superar los 200 caracteres.");

        // The When guard skips the length check for a null address or phone, so both stay
        // optional.
        RuleFor(x => x.Address)
            .MaximumLength(500).WithMessage("La dirección no puede superar los 500 caracteres.")
            .When(x => x.Address is not null);

        RuleFor(x => x.Phone)
            .MaximumLength(50).WithMessage("El teléfono no puede superar los 50 caracteres.")
            .When(x => x.Phone is not null);
    }
}
