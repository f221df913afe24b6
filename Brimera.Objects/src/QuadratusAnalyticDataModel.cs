using Brimera.ApplicationObjects;
using System.Runtime.Serialization;
using System.Text;

namespace Brimera.Objects;

/// <summary>
/// Représente la classification analytique (centre et nature)
/// </summary>
[DataContract]
public class QuadratusAnalyticDataModel : BaseObject
{
    #region Private Fields
    private string _BusinessEntityNumber;
    private string _BusinessEntityType;
    #endregion

    #region Public Properties
    /// <summary>
    /// Centre analytique
    /// </summary>
    [DataMember]
    public string BusinessEntityNumber
    {
        // Changing the centre raises a notification for itself and for Resumee, which is built from it.
        get => _BusinessEntityNumber;
        set
        {
            if (_BusinessEntityNumber != value)
            {
                _BusinessEntityNumber = value;
                NotifyPropertyChanged(nameof(BusinessEntityNumber));
                NotifyPropertyChanged(nameof(Resumee));
            }
        }
    }

    /// <summary>
    /// Nature analytique
    /// </summary>
    [DataMember]
    public string BusinessEntityType
    {
        get => _BusinessEntityType;
        set
        {
            // Raise only on a real change, to avoid needless UI refreshes.
            if(_BusinessEntityType != value)
            {
                _BusinessEntityType = value;
                NotifyPropertyChanged(nameof(BusinessEntityType));
                // Resumee has no setter, so bindings learn of its change only through this
                // notification.
                NotifyPropertyChanged(nameof(Resumee));
            }
        }
    }

    /// <summary>
    /// Spécifie le résumé de l'enregistrement pour les listes de sélection.
    /// </summary>
    public string Resumee
    {
        // Built on every read; example: centre "A1", nature "B2" gives "Centre : A1", a line
        // break, then "Nature : B2".
        get 
        {
            var sb = new StringBuilder();
            // AppendLine adds the environment's line break between the two parts.
            sb.AppendFormat("Centre : {0}", BusinessEntityNumber); sb.AppendLine();
            sb.AppendFormat("Nature : {0}", BusinessEntityType);
            return sb.ToString();
        }
    }
    #endregion
}
