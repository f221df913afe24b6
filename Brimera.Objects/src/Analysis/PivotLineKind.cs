namespace Brimera.Objects.Analysis;

// Nature d'une ligne d'affichage du tableau croisé.
public enum PivotLineKind { Total, Group, Subtotal, Item }
