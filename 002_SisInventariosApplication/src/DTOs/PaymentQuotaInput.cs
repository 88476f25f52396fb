namespace SisInventarios.Application.DTOs;

/// <summary>
/// Cuota enviada desde el cliente para crear o actualizar un método de pago.
/// No incluye Id.
/// </summary>
public record PaymentQuotaInput(
    int Amount,
    int Interest
);
