/*
 * Contract for a service that holds collections of drawing property view models keyed by Guid and
 * converts them to and from XML.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.Interfaces.Composition;

namespace Soldetia.Shared.Drawings.DrawItems.Services.Contracts;

public interface IDrawingPersistOperations : IService
{
	ObservableCollection<DrawingPropertiesViewModel> Init(System.Guid guid, ObservableCollection<DrawingPropertiesViewModel> col);
	void Remove(System.Guid guid);
	void Add(System.Guid guid, DrawingPropertiesViewModel dpvm);
	void Delete(System.Guid guid, DrawingPropertiesViewModel dpvm);
	ObservableCollection<DrawingPropertiesViewModel> DeleteAllItems(System.Guid guid);
	ObservableCollection<DrawingPropertiesViewModel> Get(System.Guid guid);
	/// <summary>
	/// The XML and Save/Open members take the key as a string rather than a Guid, so callers must
	/// convert it; Save reports success through its bool result.
	/// </summary>
	string SaveToXmlString(string guid, IEnumerable<DrawingPropertiesViewModel> viewModelsToSave);
	List<DrawingPropertiesViewModel> GetFromXmlString(string xmlString);
	bool Save(string guid, IEnumerable<DrawingPropertiesViewModel> viewModelsToSave);
	List<DrawingPropertiesViewModel> Open(string guid);
}
