/*
 * Handles CreateRequestCommand by rejecting a request with no lines, then handing every command
 * field in order to the repository's CreateAsync and returning Unit.
 */
using SisInventarios.Application.Common.Interfaces;
using MediatR;

namespace SisInventarios.Application.UseCases.Requests.CreateRequest;

public sealed class CreateRequestHandler : IRequestHandler<CreateRequestCommand, Unit>
{
    private readonly IRequestRepository _repo;
    public CreateRequestHandler(IRequestRepository repo) => _repo = repo;

    public async Task<Unit> Handle(CreateRequestCommand cmd, CancellationToken ct)
    {
        // An empty list throws before the repository is reached, so this path stores no request
        // without products. A null Lines list would throw NullReferenceException here.
        if (cmd.Lines.Count == 0)
            throw new InvalidOperationException("La solicitud debe tener al menos un producto.");

        // Total and Advance are forwarded as given; the handler does not check them against the
        // lines.
        await _repo.CreateAsync(
            cmd.DestinationBranchId, cmd.UserId, cmd.IsSale,
            cmd.Name, cmd.Phone, cmd.Address, cmd.Observation,
            cmd.Total, cmd.Advance, cmd.Lines,
            cmd.Payments, cmd.BillNumber, ct);

        return Unit.Value;
    }
}
