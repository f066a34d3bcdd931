/*
 * Moves this object by the pointer delta on each drag event and invokes executaQuandoSolta when
 * the drag ends. With somenteY set, x shifts by XFixo on every event instead of following the
 * pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class DragAndDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public bool somenteY;
	public float XFixo;
	private Vector3 posIni;

	public UnityEvent executaQuandoSolta;
	public void OnBeginDrag(PointerEventData eventData)
	{
		posIni = transform.position;
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector3 deslocamento = eventData.delta;
		if (somenteY)
		{
			deslocamento.x = XFixo;
		}
		transform.position = transform.position + deslocamento;
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		executaQuandoSolta.Invoke();
	}


}
