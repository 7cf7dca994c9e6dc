/*
 * Turns an Evolis printer State into French status text for display. GetFrenchStatus builds the
 * full text by joining two parts with a spaced en dash: the major state, translated by the
 * ToFrench switch, and the minor state, looked up by GetMinorStateFrench in a static table. The
 * table is built once, when the class is first used, and after that it is only read, so every call
 * shares it without locking. GetFrenchStatus has its own text for a null State. ToFrench has a
 * fallback for a major state outside its four arms, and GetMinorStateFrench has one for a minor
 * state missing from the table, so none of these cases gives an empty string.
 */
using System.Collections.Generic;
using Evolis;

namespace VellaRio.EvolisSdkV3;

/// <summary>
/// Holds extension methods on State and State.MajorState. The class keeps no per-call state, so
/// each result depends only on the argument and the shared read-only table.
/// </summary>
public static class StateExtensions
{
    /// <summary>
    /// Maps each minor state to its French wording, and GetMinorStateFrench reads it. Many keys
    /// share the same text, such as FEEDER_OPEN and AVANSYA_FEEDER_OPEN, which both read "Capot
    /// ouvert", so the displayed text alone cannot always tell which minor state was reported. The
    /// initializer uses indexer assignment, not Add, so a key written twice keeps its last value
    /// instead of throwing at type initialization. AVANSYA_RIBBON_NO_COMPLETED is written twice and
    /// ends up with "Ruban terminé (Avansia)". Declared as IReadOnlyDictionary, it exposes no
    /// members that change it, and any state added to the enum but not here falls to the fallback
    /// text.
    /// </summary>
    private static readonly IReadOnlyDictionary<State.MinorState, string> MinorStateTranslations = new Dictionary<State.MinorState, string>
    {
        [State.MinorState.UNKNOWN] = "Imprimante inconnue",
        [State.MinorState.NOT_CONNECTED] = "Imprimante hors ligne",
        [State.MinorState.STATUS_OFF] = "Supervision non initialisée",
        [State.MinorState.STATUS_INIT] = "Initialisation de la supervision",
        [State.MinorState.STATUS_DISABLE] = "Supervision de l’imprimante désactivée",
        [State.MinorState.UNSUPERVISED] = "Imprimante non supervisée",
        [State.MinorState.SUPERVISED] = "Imprimante opérationnelle",
        [State.MinorState.FLIP_DISABLE] = "Flip non activé",
        [State.MinorState.EXT_RESOLUTION_ENABLE] = "Résolution étendue activée",
        [State.MinorState.FLIP_ENABLE] = "Flip activé",
        [State.MinorState.MAGNETIC_OPTION_ENABLE] = "Option magnétique activée",
        [State.MinorState.BUSY] = "Imprimante occupée",
        [State.MinorState.PRINTING] = "Impression en cours",
        [State.MinorState.ENCODING] = "Encodage en cours",
        [State.MinorState.TRANSFERING] = "Transfert thermique en cours",
        [State.MinorState.LAMINATING] = "Lamination en cours",
        [State.MinorState.PREHEATING] = "Chauffe en cours",
        [State.MinorState.STANDBAY] = "Mode veille actif",
        [State.MinorState.DEEP_STANDBY] = "Mode veille prolongé",
        [State.MinorState.WAIT_PRINT_CARD] = "En attente de carte",
        [State.MinorState.COOLING] = "Refroidissement en cours",
        [State.MinorState.FEEDER_OPEN] = "Capot ouvert",
        [State.MinorState.AVANSYA_FEEDER_OPEN] = "Capot ouvert",
        [State.MinorState.AVANSYA_CARDSTOCK_COVER_OPEN] = "Chargeur de cartes ouvert",
        [State.MinorState.AVANSYA_CARDSTORK_COVER_OPEN] = "Chargeur de cartes ouvert",
        [State.MinorState.RECEPTACLE_OPEN] = "Réceptacle ouvert",
        [State.MinorState.EJECTOR_OPEN] = "Capot du bac de rejet ouvert",
        [State.MinorState.AVANSYA_EJECT_COVER_OPEN] = "Capot du bac de rejet ouvert",
        [State.MinorState.NO_CARD] = "Chargeur de cartes vide",
        [State.MinorState.AVANSYA_CARDSTOCK_NO_CARD] = "Chargeur de cartes vide",
        [State.MinorState.AVANSYA_CARDSTOCK_ALMOST_NO_CARD] = "Chargeur de cartes presque vide",
        [State.MinorState.CARD_JAM] = "Carte bloquée à l’éjection",
        [State.MinorState.AVANSYA_EJECT_JAM] = "Carte bloquée à l’éjection",
        [State.MinorState.NO_CARD_INSERTED] = "Aucune carte insérée",
        [State.MinorState.AVANSYA_CARD_JAM] = "Bourrage carte (Avansia)",
        [State.MinorState.RECEPTACLE_FULL] = "Bac plein",
        [State.MinorState.AVANSYA_RECEPTACLE_FULL] = "Bac plein",
        [State.MinorState.EJECTOR_FULL] = "Bac de rejet plein",
        [State.MinorState.AVANSYA_EJECT_FULL] = "Bac de rejet plein",
        [State.MinorState.NO_RIBBON] = "Ruban absent",
        [State.MinorState.RIBBON_COMPLETED] = "Ruban terminé",
        [State.MinorState.AVANSYA_RIBBON_NO_COMPLETED] = "Ruban terminé",
        [State.MinorState.WRONG_RIBBON] = "Ruban non supporté",
        [State.MinorState.EJECT_RIBBON] = "Retirer le ruban",
        [State.MinorState.RIBBON_COUNT_LAST] = "Ruban presque vide",
        [State.MinorState.UNKNOWN_RIBBON1] = "Ruban inconnu (1)",
        [State.MinorState.UNKNOWN_RIBBON2] = "Ruban inconnu (2)",
        [State.MinorState.BAD_RIBBON] = "Ruban incorrect",
        [State.MinorState.AVANSYA_RIBBON_ERROR] = "Erreur ruban",
        [State.MinorState.VARNISH_COUNT_LAST] = "Vernis presque vide",
        [State.MinorState.UNKNOWN_VARNISH] = "Vernis inconnu",
        [State.MinorState.VARNISH_COMPLETED] = "Vernis terminé",
        [State.MinorState.WRONG_VARNISH] = "Vernis non supporté",
        [State.MinorState.NO_VARNISH] = "Vernis absent",
        [State.MinorState.BAD_VARNISH] = "Vernis incorrect",
        [State.MinorState.AVANSYA_VARNISH_NO_COMPLETED] = "Vernis terminé",
        [State.MinorState.AVANSYA_VARNISH_ERROR] = "Erreur vernis",
        [State.MinorState.AVANSYA_LAM_CLEANING] = "Nettoyage lamination en cours",
        [State.MinorState.LAMINATOR_CLEANING] = "Nettoyage lamination en cours",
        [State.MinorState.LAM_COUNT_LAST] = "Film de lamination presque vide",
        [State.MinorState.LAM_UNKNOWN_FILM] = "Film de lamination inconnu",
        [State.MinorState.LAM_COVER_OPEN] = "Capot lamination ouvert",
        [State.MinorState.AVANSYA_LAM_COVER_OPEN] = "Capot lamination ouvert",
        [State.MinorState.LAM_AREA_FULL] = "Bac lamination plein",
        [State.MinorState.LAM_COMPLETED] = "Film de lamination terminé",
        [State.MinorState.AVANSYA_LAM_FILM_NO_COMPLETED] = "Film de lamination terminé",
        [State.MinorState.LAM_WRONG] = "Film de lamination non supporté",
        [State.MinorState.LAM_NO] = "Film de lamination absent",
        [State.MinorState.LAM_MECA_FAILURE] = "Erreur mécanique lamination",
        [State.MinorState.LAM_BAD_TEMPERATURE] = "Température lamination incorrecte",
        [State.MinorState.LAM_FAILURE] = "Erreur lamination",
        [State.MinorState.LAMINATOR_NOT_READY] = "Température lamination non prête",
        [State.MinorState.CLEANING_IN_PROGRESS] = "Nettoyage en cours",
        [State.MinorState.CLEANING_REQUIRED] = "Nettoyage requis",
        [State.MinorState.CLEANING_DONE] = "Nettoyage terminé",
        [State.MinorState.CLEANING_ADVANCED_DONE] = "Nettoyage avancé terminé",
        [State.MinorState.LAST_CLEANING_EXPIRED] = "Deuxième passage de nettoyage",
        [State.MinorState.LAST_CLEANING_OVER] = "Dernier nettoyage hors garantie",
        [State.MinorState.HEAD_BAD_TEMPERATURE] = "Température tête d’impression incorrecte",
        [State.MinorState.AVANSYA_RETRANSFER_BAD_TEMP] = "Température de retransfert incorrecte",
        [State.MinorState.MAGNETIC_EMPTY] = "Piste magnétique vide",
        [State.MinorState.MAGNETIC_BAD_DATA] = "Données magnétiques invalides",
        [State.MinorState.AVANSYA_MAGENTIC_READ_FAILURE] = "Erreur lecture magnétique",
        [State.MinorState.AVANSYA_MAGENTIC_WRITE_FAILURE] = "Erreur écriture magnétique",
        [State.MinorState.BAD_COMMAND] = "Fonction non supportée",
        [State.MinorState.OPTION_NOT_AVAILABLE] = "Option absente",
        [State.MinorState.POWER_FAILURE] = "Problème d’alimentation",
        [State.MinorState.LOCK] = "Imprimante verrouillée",
        [State.MinorState.FEEDER_FAILURE] = "Erreur du chargeur de cartes",
        [State.MinorState.MECA_FAILURE] = "Erreur mécanique",
        [State.MinorState.INTERNAL_FAILURE] = "Erreur interne de l’imprimante",
        [State.MinorState.FIRMWARE_UPDATE] = "Mise à jour du firmware en cours",
        [State.MinorState.LAMINATOR_FIRMWARE_UPDATE] = "Mise à jour firmware lamination",
        [State.MinorState.WRONG_AREA] = "Zone incorrecte détectée",
        [State.MinorState.WRONG_VARNISH_AREA] = "Zone vernis incorrecte",
        [State.MinorState.WRONG_VARNISH_AREA_ALERT] = "Alerte zone vernis incorrecte",
        [State.MinorState.VARNISH_AREA_END] = "Zone vernis expirée",
        [State.MinorState.WRONG_RIBBON_AREA] = "Zone ruban incorrecte",
        [State.MinorState.AREA_END] = "Zone expirée",
        [State.MinorState.AVANSYA_CARDSTOCK_EMPTY] = "Chargeur vide (Avansia)",
        [State.MinorState.AVANSYA_CARDSTORK_EMPTY] = "Chargeur vide (Avansia)",
        [State.MinorState.AVANSYA_CARDSTOCK_COVER_FAILURE] = "Capot ouvert (Avansia)",
        [State.MinorState.AVANSYA_CARDSTORK_COVER_FAILURE] = "Capot ouvert (Avansia)",
        [State.MinorState.AVANSYA_CARDSTOCK_TEMPERATURE_FAILURE] = "Température trop basse (Avansia)",
        [State.MinorState.AVANSYA_RIBBON_NO_COMPLETED] = "Ruban terminé (Avansia)",
        [State.MinorState.AVANSYA_RIBBON_COMPLETED] = "Ruban terminé (Avansia)",
        [State.MinorState.AVANSYA_RIBBON_READ_ERROR] = "Erreur ruban (Avansia)",
        [State.MinorState.AVANSYA_RIBBON_ERROR_INFO] = "Erreur ruban (Avansia)",
        [State.MinorState.AVANSYA_FILM_NO_COMPLETED] = "Film terminé (Avansia)",
        [State.MinorState.AVANSYA_FILM_COMPLETED] = "Film terminé (Avansia)",
        [State.MinorState.AVANSYA_FILM_READ_ERROR] = "Erreur film (Avansia)",
        [State.MinorState.AVANSYA_FILM_ERROR_INFO] = "Erreur film (Avansia)",
        [State.MinorState.AVANSYA_BOTH_END] = "Ruban et film terminés (Avansia)",
        [State.MinorState.AVANSYA_BOTH_END_INFO] = "Ruban et film terminés (Avansia)",
        [State.MinorState.AVANSYA_REQUIRE_SERVICE_CALL] = "Intervention service requise (Avansia)",
        [State.MinorState.AVANSYA_MAGENTIC_READ_ERROR] = "Erreur lecture magnétique (Avansia)",
        [State.MinorState.AVANSYA_MAGENTIC_WRITE_ERROR] = "Erreur écriture magnétique (Avansia)",
        [State.MinorState.AVANSYA_ERROR_IC] = "Erreur puce IC (Avansia)",
        [State.MinorState.AVANSYA_UNKOWN_RIBBON] = "Ruban inconnu (Avansia)",
        [State.MinorState.AVANSYA_REQUEST_MANUAL] = "Action manuelle requise (Avansia)",
        [State.MinorState.AVANSYA_MAGNETIC_OPTION] = "Option magnétique (Avansia)",
        [State.MinorState.AVANSYA_MAGNETIC_OPTION_JIS2] = "Option magnétique JIS2 (Avansia)",
    };

    /// <summary>
    /// Returns a complete French printer status string including major and minor state.
    /// Example: "Avertissement imprimante – Ruban terminé"
    /// </summary>
    public static string GetFrenchStatus(this State state)
    {
        // A null State returns a fixed message here, before GetMajorState or GetMinorStateFrench
        // could be called on it. This is the only null guard among these methods;
        // GetMinorStateFrench called directly has none.
        if (state == null) return "État imprimante indisponible";
        // Joins the two parts with a space, an en dash and a space. For example, major WARNING
        // with minor RIBBON_COMPLETED gives "Avertissement imprimante – Ruban terminé". A major
        // state not matched by the switch gives "État imprimante inconnu – " followed by the minor
        // text. The minor lookup is independent of the major state, so the same minor wording
        // appears whatever the major state is.
        return ToFrench(state.GetMajorState()) + " – " + GetMinorStateFrench(state);
    }

    /// <summary>
    /// Converts a MajorState enum value into a French description.
    /// </summary>
    public static string ToFrench(this State.MajorState state) => state switch
    {
        State.MajorState.OFF => "Imprimante éteinte",
        State.MajorState.READY => "Imprimante prête",
        State.MajorState.WARNING => "Avertissement imprimante",
        State.MajorState.ERROR => "Erreur imprimante",
        _ => "État imprimante inconnu"
    };

    /// <summary>
    /// Converts a MinorState enum value into a French description.
    /// </summary>
    public static string GetMinorStateFrench(this State state)
    {
        // Reads the minor state once and uses that value as the lookup key into the translation
        // table.
        var t = state.GetMinorState();
        // A hit returns the table text as it is. A miss returns "État non documenté (…)", with the
        // minor state formatted by string interpolation, which for an enum shows the member name,
        // or the number for a value the enum does not define. The fallback calls GetMinorState
        // again instead of reusing t. Either way, the caller gets readable text instead of an
        // exception for states the table lacks.
        return MinorStateTranslations.TryGetValue(t, out var res)
            ? res
            : $"État non documenté ({state.GetMinorState()})";
    }
}
