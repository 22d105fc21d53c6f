/*
 * Every language maps the same keys, and LocalizationManager swaps whole tables. A key added to
 * only one language therefore comes back as the key itself, with a warning, in the others. A new
 * language is a new top-level entry holding every key, and it shows up in
 * LocalizationManager.Languages with no other change. Keys are the texts callers pass to
 * Translate, and in English each value equals its key.
 */
using System.Collections.Generic;

namespace Brarorix.Concept.Global.Localization
{
    /// <summary>
    /// The string tables: one per language, each holding every key the code translates.
    /// </summary>
    public static class LocalizationTables
    {
        /// <summary>
        /// Each top-level key is a language name that LocalizationManager lists and saves as the
        /// player's choice. Renaming one makes a saved choice fall back to the first language.
        /// Values keep {0} exactly as it appears in their key, marking where the count goes. Round
        /// names such as RoundMainT1_1 are left as they are inside the Spanish strings.
        /// </summary>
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
                ["AUTO ATTACK"] = "AUTO ATTACK",
                ["SPECIAL OFFER"] = "SPECIAL OFFER",
                ["WATCH {0} VIDEOS"] = "WATCH {0} VIDEOS",
                ["SPEND {0} ENERGY"] = "SPEND {0} ENERGY",
                ["KILL {0} ENEMIES"] = "KILL {0} ENEMIES",
                ["MAKE {0} HEADSHOTS"] = "MAKE {0} HEADSHOTS",
                ["Kill every enemy"] = "Kill every enemy",
                ["Clear RoundMainT1_1"] = "Clear RoundMainT1_1",
                ["Clear RoundMainT1_2"] = "Clear RoundMainT1_2",
                ["Clear RoundMainT1_3"] = "Clear RoundMainT1_3",
                ["Clear RoundMainT1_4"] = "Clear RoundMainT1_4",
                ["Clear RoundMainT1_5"] = "Clear RoundMainT1_5",
                ["Clear RoundMainT1_6"] = "Clear RoundMainT1_6",
                ["Clear RoundMainT1_7"] = "Clear RoundMainT1_7",
                ["Clear ChallengeScenario"] = "Clear ChallengeScenario",
                ["Clear RoundMainT1_Boss"] = "Clear RoundMainT1_Boss",
                ["Clear RoundMainT1_24"] = "Clear RoundMainT1_24",
                ["Clear RoundSupportT1_1"] = "Clear RoundSupportT1_1",
                ["Clear RoundSupportT1_2"] = "Clear RoundSupportT1_2",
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
                ["AUTO ATTACK"] = "ATAQUE AUTOMÁTICO",
                ["SPECIAL OFFER"] = "OFERTA ESPECIAL",
                ["WATCH {0} VIDEOS"] = "MIRA {0} VÍDEOS",
                ["SPEND {0} ENERGY"] = "GASTA {0} DE ENERGÍA",
                ["KILL {0} ENEMIES"] = "MATA A {0} ENEMIGOS",
                ["MAKE {0} HEADSHOTS"] = "HAZ {0} TIROS A LA CABEZA",
                ["Kill every enemy"] = "Mata a todos los enemigos",
                ["Clear RoundMainT1_1"] = "Despeja RoundMainT1_1",
                ["Clear RoundMainT1_2"] = "Despeja RoundMainT1_2",
                ["Clear RoundMainT1_3"] = "Despeja RoundMainT1_3",
                ["Clear RoundMainT1_4"] = "Despeja RoundMainT1_4",
                ["Clear RoundMainT1_5"] = "Despeja RoundMainT1_5",
                ["Clear RoundMainT1_6"] = "Despeja RoundMainT1_6",
                ["Clear RoundMainT1_7"] = "Despeja RoundMainT1_7",
                ["Clear ChallengeScenario"] = "Despeja ChallengeScenario",
                ["Clear RoundMainT1_Boss"] = "Despeja RoundMainT1_Boss",
                ["Clear RoundMainT1_24"] = "Despeja RoundMainT1_24",
                ["Clear RoundSupportT1_1"] = "Despeja RoundSupportT1_1",
                ["Clear RoundSupportT1_2"] = "Despeja RoundSupportT1_2",
            },
        };
    }
}
