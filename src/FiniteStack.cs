/*
 * LinkedList used as a stack with the last node as the top; Push drops the oldest entry once there
 * are more than 50.
 */
using System.Collections.Generic;

public class FiniteStack<T> : LinkedList<T> {

	const int size = 50;

	/// <summary>
	/// On an empty list Last is null, so this throws, while Pop returns default(T).
	/// </summary>
	public T Peek(){
		return Last.Value;
	}

	public T Pop(){
		LinkedListNode<T> node=Last;
		if(node!=null){
			RemoveLast();
			return node.Value;
		}
		return default(T);
	}

	public void Push(T value){
		LinkedListNode<T> node=new LinkedListNode<T>(value);
		AddLast(node);
		if(Count>size){
			RemoveFirst();
		}
	}
}
