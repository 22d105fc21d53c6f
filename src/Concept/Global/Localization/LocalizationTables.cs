using System.Collections.Generic;

namespace Brarorix.Concept.Global.Localization
{
    /// <summary>
    /// The string tables: one per language, each holding every key the code translates.
    /// </summary>
    public static class LocalizationTables
    {
        public static readonly Dictionary<string, Dictionary<string, string>> Tables = new Dictionary<string, Dictionary<string, string>>
        {
            ["English"] = new Dictionary<string, string>
            {
                ["YES"] = "YES",
                ["NO"] = "NO",
                ["NOT ENOUGH GOLD"] = "NOT ENOUGH GOLD",
                ["NOT ENOUGH GEMS"] = "NOT ENOUGH GEMS",
                ["DO YOU WANT TO BUY MORE?"] = "DO YOU WANT TO BUY MORE?",
                ["ARE YOU SURE?"] = "ARE YOU SURE?",
                ["One_Time_Offer_Description"] = "This offer will not come back. Skip it?",
                ["before_ads_message"] = "Watch a short video to get the reward?",
                ["PRESS TO DOWNLOAD"] = "PRESS TO DOWNLOAD",
                ["AVAILABLE!"] = "AVAILABLE!",
            },
            ["Español"] = new Dictionary<string, string>
            {
                ["YES"] = "SÍ",
                ["NO"] = "NO",
                ["NOT ENOUGH GOLD"] = "NO HAY ORO SUFICIENTE",
                ["NOT ENOUGH GEMS"] = "NO HAY GEMAS SUFICIENTES",
                ["DO YOU WANT TO BUY MORE?"] = "¿QUIERES COMPRAR MÁS?",
                ["ARE YOU SURE?"] = "¿ESTÁS SEGURO?",
                ["One_Time_Offer_Description"] = "Esta oferta no volverá. ¿Saltarla?",
                ["before_ads_message"] = "¿Ver un vídeo corto para obtener la recompensa?",
                ["PRESS TO DOWNLOAD"] = "PULSA PARA DESCARGAR",
                ["AVAILABLE!"] = "¡DISPONIBLE!",
            },
        };
    }
}
