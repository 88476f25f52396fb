using System.Collections.Generic;
using System.Linq;

namespace SisInventarios.WPF.Common
{
    /// <summary>
    /// Catálogo de iconos emoji estilo web para que el cliente elija al definir
    /// un producto, en vez de depender solo de la detección automática por
    /// keywords. Emoji (no Font Awesome) porque funcionan tal cual en WPF puro,
    /// sin añadir una librería de iconos ni TextStyle.
    /// </summary>
    public sealed record IconOption(string Emoji, string Label, string Key)
    {
        public string Display => $"{Emoji}   {Label}";
    }

    public static class WebIconCatalog
    {
        public static IReadOnlyList<IconOption> Icons { get; } =
        [
            new IconOption("🎮", "Juegos / Mando",        "fa-gamepad"),
            new IconOption("📺", "Consolas / Pantalla",   "fa-tv"),
            new IconOption("🔌", "Accesorios",             "fa-plug"),
            new IconOption("🎧", "Audio / Auriculares",   "fa-headphones"),
            new IconOption("🧩", "Juguetes",               "fa-puzzle-piece"),
            new IconOption("🐉", "Figuras",                "fa-dragon"),
            new IconOption("🤖", "Robots / Coleccionables", "fa-robot"),
            new IconOption("🏆", "Destacados / Premios",  "fa-trophy"),
            new IconOption("🎁", "Regalos",                "fa-gift"),
            new IconOption("🎲", "Juegos de mesa",         "fa-dice"),
            new IconOption("⌨️", "PC / Teclado",           "fa-keyboard"),
            new IconOption("📱", "Móvil",                   "fa-mobile"),
            new IconOption("⚡", "Energía / Pokémon",      "fa-bolt"),
            new IconOption("👾", "Retro / Arcade",         "fa-ghost"),
            new IconOption("⭐", "General",                "fa-star"),
        ];

        public static string EmojiFor(string? key) =>
            Icons.FirstOrDefault(i => i.Key == key)?.Emoji ?? "📦";
    }
}
