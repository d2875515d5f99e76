namespace Pridelio.Shared
{
    /// <summary>
    /// The licence processes. The activation tool core and LicenseActivation name some processes
    /// differently; names that mean one process share its value.
    /// </summary>
    public enum LicenseProcessType
    {
        // Activation over the web service.
        Activation = 0,
        ActivationWS = Activation,
        ReActivation = 1,
        Reactivation = ReActivation,
        Binding = 2,
        Cancellation = 3,
        // Uninstallation releases every token of the products (LicenseActivation's DEACTIVATE_ALL).
        Uninstallation = 4,
        Deactivate = Uninstallation,
        // Fetches the machine's licences from the web service.
        UpdateLicenses = 5,
        GetTokenDetails = UpdateLicenses,
        GenericValidation = 6,
        ActivationLocalFile = 7,
        Offline = 8,
        LocalRegistration = 9
    }
}
