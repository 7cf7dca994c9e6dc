/*
 * Maps each Evolis SDK ReturnCode to a French message used for LastError and the log. The card
 * printer calls it after a failed Print and when a state query or the last SDK call reports an
 * error. Success also has a message, so callers compare the code with ReturnCodeSuccess before
 * converting, as DoPrintEnd does. Any code not listed reaches the discard arm, which embeds the
 * numeric value, so a code added to the enum still yields text instead of an exception.
 */
namespace VellaRio.EvolisSdkV3;

/// <summary>
/// The switch expression is total because of its discard arm: a value such as 999 that names no
/// listed member gives "Code d’erreur inconnu (999).". The arms are grouped by area only for
/// reading; each matches one constant, so their order has no effect on the result.
/// </summary>
public static class ReturnCodeExtensions
{
    /// <summary>
    /// Retourne un message français pour un ReturnCode.
    /// </summary>
    public static string ToFrenchMessage(this Evolis.ReturnCode code) =>
        code switch
        {
            // Général
            Evolis.ReturnCode.ReturnCodeWaitingEject => "En attente de l’éjection de la carte.",
            Evolis.ReturnCode.ReturnCodeWaitingInsertion => "En attente de l’insertion de la carte.",
            Evolis.ReturnCode.ReturnCodePrinterNotReady => "L’imprimante n’est pas prête. Vérifiez le ruban, le capot, le chargeur, etc.",
            Evolis.ReturnCode.ReturnCodeSuccess => "Opération effectuée avec succès.",

            // Connectivité / infra
            Evolis.ReturnCode.ReturnCodeTimeoutFailure => "Un dépassement de délai est survenu lors de l’appel de la fonction.",
            Evolis.ReturnCode.ReturnCodeLibraryFailure => "Une erreur interne de logique est survenue.",
            Evolis.ReturnCode.ReturnCodeUnknownFailure => "Une erreur non définie est survenue.",
            Evolis.ReturnCode.ReturnCodeInvalidModel => "Le modèle d’imprimante est invalide.",
            Evolis.ReturnCode.ReturnCodePrinterNoStatus => "Les statuts sont désactivés sur l’imprimante.",
            Evolis.ReturnCode.ReturnCodePrinterBusy => "L’imprimante est occupée.",
            Evolis.ReturnCode.ReturnCodePrinterUsbInUse => "L’imprimante USB est utilisée par un autre logiciel.",
            Evolis.ReturnCode.ReturnCodePrinterReplyError => "La réponse de l’imprimante contient une erreur.",
            Evolis.ReturnCode.ReturnCodePrinterOffline => "L’imprimante est hors ligne.",

            // System
            Evolis.ReturnCode.ReturnCodeSystemFailure => "Une erreur système interne est survenue.",
            Evolis.ReturnCode.ReturnCodeSystemBusy => "Le système est actuellement occupé.",
            Evolis.ReturnCode.ReturnCodeSystemFsFailure => "Une erreur est survenue lors d’une opération sur le système de fichiers.",
            Evolis.ReturnCode.ReturnCodeSystemNetworkFailure => "Une erreur réseau est survenue avec l’imprimante.",
            Evolis.ReturnCode.ReturnCodeSystemInvalidCertificate => "Le certificat réseau de l’imprimante est invalide.",

            // Cartes
            Evolis.ReturnCode.ReturnCodeCardLoadFailure => "Une erreur est survenue lors de l’insertion de la carte.",
            Evolis.ReturnCode.ReturnCodeCardMoveFailure => "Une erreur est survenue lors du déplacement de la carte.",
            Evolis.ReturnCode.ReturnCodeCardCarrierFailure => "Une erreur mécanique est survenue pendant l’impression.",

            // PCSC
            Evolis.ReturnCode.ReturnCodePcscFailure => "Une erreur est survenue lors d’une opération smart card.",
            Evolis.ReturnCode.ReturnCodePcscReset => "Impossible de communiquer avec le lecteur PCSC.",
            Evolis.ReturnCode.ReturnCodePcscNoCard => "Aucune carte à puce détectée.",
            Evolis.ReturnCode.ReturnCodePcscConnected => "La carte est déjà connectée à un encodeur PCSC.",

            // Authentification
            Evolis.ReturnCode.ReturnCodeAuthNotConnected => "Aucun utilisateur connecté. Authentification requise.",
            Evolis.ReturnCode.ReturnCodeAuthForbidden => "L’utilisateur n’est pas autorisé à effectuer cette action.",
            Evolis.ReturnCode.ReturnCodeAuthSessionExpired => "La session utilisateur a expiré.",
            Evolis.ReturnCode.ReturnCodeAuthInvalidCredential => "Les informations de connexion sont invalides.",
            Evolis.ReturnCode.ReturnCodeAuthInvalidLogin => "Erreur d’authentification.",

            // Sandbox
            Evolis.ReturnCode.ReturnCodeSandboxFailure => "Une erreur est survenue lors d’une opération sandbox.",
            Evolis.ReturnCode.ReturnCodeSandboxBusy => "La sandbox est actuellement occupée.",
            Evolis.ReturnCode.ReturnCodeSandboxNetworkFailure => "Impossible de communiquer avec le service.",
            Evolis.ReturnCode.ReturnCodeSandboxSubProtocolFailure => "Réponse invalide du service.",
            Evolis.ReturnCode.ReturnCodeSandboxResponseError => "Le service a signalé une erreur.",
            Evolis.ReturnCode.ReturnCodeSandboxSendFailure => "Les données n’ont pas pu être envoyées au service.",
            Evolis.ReturnCode.ReturnCodeSandboxNoActiveEvents => "Aucun événement actif disponible pour l’imprimante.",
            Evolis.ReturnCode.ReturnCodeSandboxEvtNotActive => "L’événement sélectionné n’est pas actif.",
            Evolis.ReturnCode.ReturnCodeSandboxEvtActionNotAvailable => "L’action sélectionnée n’est pas disponible pour cet événement.",

            // Lamination
            Evolis.ReturnCode.ReturnCodeLaminationNotAvailable => "Le module de lamination est absent ou ne communique pas avec l’imprimante.",
            Evolis.ReturnCode.ReturnCodeLaminationInvalidDevice => "Le périphérique n’est pas un module de lamination.",
            Evolis.ReturnCode.ReturnCodeLaminationDeviceFailure => "Le module de lamination a signalé une erreur.",
            Evolis.ReturnCode.ReturnCodeLaminationInvalidValue => "La valeur fournie par le module de lamination est invalide.",

            // Opérations magnétiques
            Evolis.ReturnCode.ReturnCodeMagCannotRead => "Erreur lors de la lecture ou de l’écriture des données magnétiques.",
            Evolis.ReturnCode.ReturnCodeMagWriteFailure => "Les données magnétiques à écrire sont invalides.",
            Evolis.ReturnCode.ReturnCodeMagNoDataRead => "La piste magnétique est vide.",

            // Fonctions HTTP
            Evolis.ReturnCode.ReturnCodeHttpFailure => "Une erreur HTTP inattendue est survenue.",
            Evolis.ReturnCode.ReturnCodeHttpBadFormat => "Le format de la réponse HTTP est invalide.",
            Evolis.ReturnCode.ReturnCodeHttpBadRequest => "La requête HTTP est invalide.",
            Evolis.ReturnCode.ReturnCodeHttpFailureCode => "La requête HTTP a retourné un code d’erreur.",

            // Gestion de sessions
            Evolis.ReturnCode.ReturnCodeMultipsSessionDisabled => "La gestion de session est désactivée.",
            Evolis.ReturnCode.ReturnCodeMultipsAlreadyInUse => "L’imprimante est déjà utilisée (session active).",
            Evolis.ReturnCode.ReturnCodeMultipsTimeout => "La réservation de l’imprimante a expiré.",
            Evolis.ReturnCode.ReturnCodeMultipsError => "Une erreur est survenue lors de la réservation de l’imprimante.",
            Evolis.ReturnCode.ReturnCodeMultipsNotAvailable => "L’opération n’est pas disponible lorsque la gestion de session est activée.",

            // Sessions d’impression
            Evolis.ReturnCode.ReturnCodeSessionUnknown => "Aucune session active n’est disponible.",

            // Tâches d’impression
            Evolis.ReturnCode.ReturnCodeTaskUnknown => "Le travail d’impression n’a pas été créé ou a expiré.",
            Evolis.ReturnCode.ReturnCodeTaskUnreadableOverlayParam => "Certains paramètres importés depuis le pilote n’ont pas pu être lus.",
            Evolis.ReturnCode.ReturnCodeTaskNoImage => "Aucune image n’a été fournie.",
            Evolis.ReturnCode.ReturnCodeTaskUnknownMediaFilename => "Type de ruban inconnu ou non défini.",
            Evolis.ReturnCode.ReturnCodeTaskInvalidParams => "Des paramètres invalides ont été fournis.",
            Evolis.ReturnCode.ReturnCodeTaskInvalidPrintData => "Données d’impression invalides. Vérifiez les images et les paramètres.",
            Evolis.ReturnCode.ReturnCodeTaskUnavailable => "La fonctionnalité demandée n’est pas prise en charge par la bibliothèque ou l’imprimante.",
            Evolis.ReturnCode.ReturnCodeTaskUnsupported => "La fonctionnalité demandée est actuellement désactivée.",
            Evolis.ReturnCode.ReturnCodeTaskCanceled => "L’opération a été annulée avant son terme.",

            _ => $"Code d’erreur inconnu ({(int)code})."
        };
}
