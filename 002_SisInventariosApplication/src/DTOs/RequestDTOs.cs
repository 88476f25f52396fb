using System;
using System.Collections.Generic;

namespace SisInventarios.Application.DTOs
{
    public record ProductStatusPriceOptionDto(
        Guid Id,
        string ProductCode,
        string ProductName,
        string StatusName,
        string CategoryName,
        decimal Price,
        decimal MinimunPrice
    );

    public record RequestDto(
        Guid Id,
        Guid DestinationBranchId,
        string DestinationBranch,          // Nombre de la sucursal destino
        Guid? OriginBranchId,
        string OriginBranch,               // Nombre de la sucursal origen (opcional)
        string RequesterName,
        string Phone,
        string Address,
        string Observation,
        string Guide,
        string CurrentState,
        bool IsSale,
        decimal Total,
        decimal Advance,
        decimal Remaining,
        DateTime? CreateDate,
        DateTime? ManagerDate,
        DateTime? SendDate,
        DateTime? CloseDate,
        string UserDeposit,               // Nombre del usuario que creó
        string UserManager,               // Nombre del que aprobó
        string UserSend,                  // Nombre del que envió
        string UserClose,                 // Nombre del que cerró
        IReadOnlyList<RequestDetailDto> Details
    );


}
