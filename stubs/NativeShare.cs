// Stand-in for the NativeShare plug-in: no share sheet; Share prints the text and the files.
using System;
using System.Collections.Generic;

public class NativeShare {
	List<string> files = new List<string>();
	string text;

	public NativeShare AddFile(string filePath) {
		files.Add(filePath);
		return this;
	}
	public NativeShare SetText(string text) {
		this.text = text;
		return this;
	}
	public void Share() {
		Console.WriteLine("share " + text + " " + string.Join(" ", files));
	}
}
