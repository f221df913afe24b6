namespace Brimera.CarreWebComponents.BackOffice.Products.Images;

/// <summary>Étape d'un travail d'image : préparation, recadrage, description, affectation.</summary>
public enum EImageJobStep
{
    Preparation,
    Crop,
    Describe,
    Assign
}
