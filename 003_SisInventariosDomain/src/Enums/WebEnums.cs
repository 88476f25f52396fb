namespace SisInventarios.Domain.Enums;

/// <summary>Tipo de página del portal: 0 página estática, 1 preguntas frecuentes.</summary>
public enum WebPageType
{
    Page = 0,
    Faq = 1
}

/// <summary>Tipo de medio de la galería de un producto web.</summary>
public enum WebMediaType
{
    Image = 0
}
