/*
 * The fourteen allergens, numbered 1 to 14 in alphabetical order; no member has the value 0.
 */
namespace Brimera.Objects 
{
    public enum EAllergen
    {
        Celery = 1,
        Egg = 2,
        Fish = 3,
        Gluten = 4,
        Lupin = 5,
        Milk = 6,
        Mollusk = 7, 
        Mustard = 8,
        Peanut = 9,
        Sesame = 10,
        Shellfish = 11,
        Soy = 12, 
        Sulphites = 13,
        Treenut = 14,
    }
}
